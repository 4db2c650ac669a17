using UnityEngine;

//raket için oyuncu kontrolü
public class RaketMouseTakip : MonoBehaviour
{
    public float minY = -3.5f;
    public float maxY = 3.5f;
    public float maxX;

    void Update()
    {
        // fare için dünya konumu
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Ignores camera depth so the paddle stays on the game plane.
        mousePosition.z = 0f;

        // Y eksenine sınır
        float yPos = Mathf.Clamp(mousePosition.y, minY, maxY);

        // X eksenine sınır
        float xPos = Mathf.Clamp(mousePosition.x, -8f, maxX);

        transform.position = new Vector3(xPos, yPos, 0f);
    }
}
