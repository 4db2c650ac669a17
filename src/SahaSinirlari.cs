/*
 * Looks up the four walls by name when the scene starts and stores their positions as the field's
 * left, right, top and bottom limits, then logs those limits or warns if any wall is missing.
 */
using UnityEngine;

public class SahaSinirlari : MonoBehaviour
{
    private float solSinir, sagSinir, ustSinir, altSinir;

    void Start()
    {
        GameObject solDuvar = GameObject.Find("SolDuvar");
        GameObject sagDuvar = GameObject.Find("SagDuvar");
        GameObject ustDuvar = GameObject.Find("UstDuvar");
        GameObject altDuvar = GameObject.Find("AltDuvar");

        // The limits are set only when all four walls are found; otherwise they keep their default
        // value of zero.
        if (solDuvar && sagDuvar && ustDuvar && altDuvar)
        {
            solSinir = solDuvar.transform.position.x;
            sagSinir = sagDuvar.transform.position.x;
            ustSinir = ustDuvar.transform.position.y;
            altSinir = altDuvar.transform.position.y;

            Debug.Log("X sınırları: " + solSinir + " ile " + sagSinir);
            Debug.Log("Y sınırları: " + altSinir + " ile " + ustSinir);
        }
        else
        {
            Debug.LogWarning("Duvarlardan biri sahnede bulunamadı. İsimleri doğru mu?");
        }
    }
}
