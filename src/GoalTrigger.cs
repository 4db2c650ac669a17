using UnityEngine;
public class GoalTrigger : MonoBehaviour
{
    public bool isLeftGoal; // Inspectorde işaretlenmeli:  Sol gol sağ için işaretli, sağ gol sol için işaretlidir.
    private ScoreManager scoreManager;

    void Start()
    {
        scoreManager = FindFirstObjectByType<ScoreManager>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball"))
        {
            // Scores for the side opposite this goal, so each goal must have isLeftGoal set
            // correctly in the Inspector.
            scoreManager.AddScore(!isLeftGoal); //false ise, sol kapıdan gol, sağ için 1 puuan, true ise, sağ kapıdan gol, sol için +1 puan.
            // The ball is destroyed here, so anything holding a reference to it, such as AI paddle
            // tracking, loses it.
            Destroy(other.gameObject); // Topu yok et
        }
    }
}
