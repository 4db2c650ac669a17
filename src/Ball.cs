using UnityEngine;

public class Ball : MonoBehaviour
{
    [Header("Hız Ayarları")]
    public float baslangicHizi = 6f; // Güvenli hız

    public float hizArtisCarpani = 1.1f; // Nazik artış
    public float maksimumHiz = 20f;
    public float rastgeleYHizi = 2f;

    [Header("Kontrol Ayarları")]
    public float minHizEsigi = 0.1f;
    public float minYHizi = 0.5f;

    private Rigidbody2D rb;
    private float guncelHiz;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        guncelHiz = baslangicHizi;
        TopuBaslat();
    }

    void Update()
    {
        // Gol sonrası bekleme sırasında müdahale etme
        if (IsInvoking("TopuBaslat")) return;

        // Top durursa yeniden başlat
        if (rb.linearVelocity.magnitude < minHizEsigi)
        {
            Debug.Log("Top durdu, yeniden başlatılıyor.");
            TopuBaslat();
        }

        // Çok fazla yatay gitmesin diye Y ekseninde müdahale
        if (Mathf.Abs(rb.linearVelocity.y) < minYHizi)
        {
            Vector2 mevcut = rb.linearVelocity;
            // Keeps the vertical direction but raises it to the minimum; Sign of 0 is 1 in Unity,
            // and the next line covers a zero result.
            mevcut.y = minYHizi * Mathf.Sign(mevcut.y);
            if (mevcut.y == 0) mevcut.y = minYHizi;
            // Renormalizing keeps total speed at guncelHiz, so the nudge changes angle only, not
            // speed.
            rb.linearVelocity = mevcut.normalized * guncelHiz;
        }
    }

    void TopuBaslat()
    {
        // Every relaunch drops accumulated paddle speed-ups back to the start value.
        guncelHiz = baslangicHizi;
        // Random side on X, Y up to rastgeleYHizi before normalizing; with 2 the launch is at most
        // about 63 degrees off horizontal.
        Vector2 yon = new Vector2(Random.value < 0.5f ? -1f : 1f, Random.Range(-rastgeleYHizi, rastgeleYHizi)).normalized;
        rb.linearVelocity = yon * guncelHiz;
        Debug.Log("Top başlatıldı - Hız: " + guncelHiz.ToString("F2"));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Gol duvarları
        if (other.gameObject.CompareTag("UstDuvar") || other.gameObject.CompareTag("AltDuvar"))
        {
            Debug.Log("GOL! Oyun yeniden başlatılıyor...");
            if (other.gameObject.CompareTag("UstDuvar"))
            {
                Debug.Log("Alt oyuncu gol attı!");
            }
            else if (other.gameObject.CompareTag("AltDuvar"))
            {
                Debug.Log("Üst oyuncu gol attı!");
            }
            YenidenBaslat();
        }

        // Raket tetikleyicisi
        else if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("raket"))
        {
            // Hızlanmayı kontrollü yap
            if (guncelHiz < maksimumHiz)
            {
                // Multiplicative growth capped at maksimumHiz: with 6 and 1.1 the cap of 20 is
                // reached after 13 hits.
                guncelHiz *= hizArtisCarpani;
                guncelHiz = Mathf.Min(guncelHiz, maksimumHiz);
            }

            Vector2 raketKonum = other.transform.position;
            Vector2 topKonum = transform.position;

            // Raketten sekme açısı
            Vector2 sekmeYonu = (topKonum - raketKonum).normalized;

            // Rastgele Y sapması ekleyelim
            sekmeYonu.y += Random.Range(-0.3f, 0.3f);
            sekmeYonu = sekmeYonu.normalized;

            // Yeni hızı uygula
            rb.linearVelocity = sekmeYonu * guncelHiz;

            Debug.Log("Top raketden sekti - Hız: " + guncelHiz.ToString("F2"));
        }
        //topun bunu geçemeyişini anlamak için print mesajı
        else
        {
            Debug.Log("Top bir trigger objeyi geçti: " + other.gameObject.name);
        }

    }

    void YenidenBaslat()
    {
        // Ball is parked at the origin with zero velocity for one second before TopuBaslat
        // relaunches it.
        transform.position = Vector3.zero;
        rb.linearVelocity = Vector2.zero;
        guncelHiz = baslangicHizi;
        Invoke("TopuBaslat", 1f);
        Debug.Log("Oyun yeniden başlatıldı!");
    }

    // HIZ RESET - Istege bagli
    public void HiziSifirla()
    {
        guncelHiz = baslangicHizi;
        Vector2 mevcutYon = rb.linearVelocity.normalized;
        rb.linearVelocity = mevcutYon * guncelHiz;
    }
}
