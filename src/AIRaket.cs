using UnityEngine;

/// <summary>
/// Moves only along Y at a fixed X, chasing the ball's height; after a paddle hit it may
/// deliberately mirror the ball's height for the rest of the rally.
/// </summary>
public class AIRaket : MonoBehaviour
{
    public Transform ball;

    public float moveSpeed = 5f;
    public float minY = -3.5f;
    public float maxY = 3.5f;

    private bool hasHitBall = false;
    private bool makeMistake = false;
    public float baslangicMesafesi = 1.5f; // Oyuncu ile aynı şekilde gerçek başlangıç pozisyonu botun

    void Start()
    {
        if (ball != null)
        {
            Vector2 ballPos = ball.position;

            Vector2 newPos = new Vector2(ballPos.x + baslangicMesafesi, ballPos.y); // Top bot dan 1.5 ilerde


            transform.position = newPos; // Gerçek konumu botun
        }
    }

    void Update()
    {
        if (ball == null) return;

        Vector2 targetPosition;

        if (makeMistake)
        {
            // Mistake mode aims at the ball's Y reflected through zero, so the paddle drifts to
            // the wrong side.
            targetPosition = new Vector2(transform.position.x, -ball.position.y);
        }
        else
        {
            targetPosition = new Vector2(transform.position.x, ball.position.y);
        }

        // Target is clamped before moving, so the paddle never leaves minY..maxY even when the
        // ball does.
        float clampedY = Mathf.Clamp(targetPosition.y, minY, maxY);



        // Botun hareketi oyuncuya göre daha yavaş
        transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, clampedY), moveSpeed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Ball"))
        {
            hasHitBall = true;
            // Rolled once per ball contact; the result holds until the next hit or ResetAI.
            makeMistake = Random.value < 0.15f; // %15 olasılıkla hata yapsın

            // Botun hafif top kontrolü (sağa doğru vur)
            Rigidbody2D ballRb = col.gameObject.GetComponent<Rigidbody2D>();
            if (ballRb != null)
            {
                // Topun gidiş yönü (x ekseninde sağa doğru) hafif top kontrolü için
                Vector2 dir = new Vector2(1f, Random.Range(-1f, 1f)).normalized;

                // Hız yavaşlatılarak botun top kontrolü biraz zorlaştırılabilir
                float newSpeed = 8f;
                // Always sends the ball toward +X at 8 units/s, whatever speed it arrived with; a
                // Y component in -1..1 before normalizing gives up to 45 degrees off horizontal.
                ballRb.linearVelocity = dir * newSpeed;   // BotunTop kontrolü
            }
        }
    }

    // hasHitBall ve makeMistake bayraklarını sıfırlar
    public void ResetAI()
    {
        hasHitBall = false;
        makeMistake = false;
    }
}
