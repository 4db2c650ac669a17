/*
 * Tests the game scripts one at a time by sending the engine's messages (Start, Update,
 * OnTriggerEnter2D, OnCollisionEnter2D) straight to an object through SendMessage, and calls
 * Engine.Frame only where timing or contact detection is under test. Every object lives in the
 * stub's static GameObject.all, so the constructor, which xUnit runs before each test, clears the
 * scene and sets a quarter-second frame time. Make builds a named, tagged, placed object, and
 * StartBall, MakeScore and Logged build on it. Time.time and Input.mousePosition carry over from
 * one test to the next.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The scripts joined as the game joins them, with the engine's messages sent through the stand-in.
public class GameTests
{
    public GameTests()
    {
        while (Object.FindFirstObjectByType<Transform>() is Transform t) Object.Destroy(t.gameObject);
        // At 0.25 s a frame, four frames cover a second of game time; FramesCarryBallIntoGoal sets
        // its own smaller step.
        Time.deltaTime = 0.25f;
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static Rigidbody2D StartBall(float x = 0, float y = 0)
    {
        var ball = Make("Ball", "Ball", x, y);
        ball.AddComponent<Ball>();
        var rb = ball.AddComponent<Rigidbody2D>();
        // Start is sent directly, so the ball launches without any Update or movement; it has no
        // Collider2D, so it takes part in no contact checks unless a test adds one.
        ball.SendMessage("Start");
        return rb;
    }

    static ScoreManager MakeScore()
    {
        var score = Make("ScoreManager").AddComponent<ScoreManager>();
        score.scoreText = score.gameObject.AddComponent<TextMeshProUGUI>();
        return score;
    }

    static string Logged(GameObject g, string message, object value = null)
    {
        // Console output goes to a StringWriter only around the one message, so text from the
        // stub's Debug.Log and Debug.LogWarning lands in the returned string.
        var (console, log) = (System.Console.Out, new StringWriter());
        System.Console.SetOut(log);
        g.SendMessage(message, value);
        System.Console.SetOut(console);
        return log.ToString();
    }

    [Fact]
    public void BallStartLaunchesAtStartSpeedLeftOrRight()
    {
        var v = StartBall().linearVelocity;
        Assert.Equal(6, v.magnitude, 3);
        // A ratio |y/x| of at most 2 keeps the launch within about 63 degrees of horizontal.
        Assert.InRange(Mathf.Abs(v.y / v.x), 0, 2);
    }

    [Fact]
    public void BallUpdateRelaunchesStoppedBallAndSteepensFlatPath()
    {
        var rb = StartBall();
        rb.linearVelocity = Vector2.zero;
        rb.gameObject.SendMessage("Update");
        Assert.Equal(6, rb.linearVelocity.magnitude, 3);

        rb.linearVelocity = new Vector2(-6, 0);
        rb.gameObject.SendMessage("Update");
        Assert.Equal(6, rb.linearVelocity.magnitude, 3);
        Assert.True(rb.linearVelocity.x < 0);
        // A y of 0.5 at speed 6 leaves x at about -5.98, so the path tilts only slightly.
        Assert.InRange(rb.linearVelocity.y, 0.49f, 0.5f);
    }

    [Fact]
    public void PaddleSpeedsBallUpAwayFromItUpToMaksimumHiz()
    {
        var rb = StartBall();
        // The Player paddle at x 1 is right of the ball at 0, so the ball must leave leftward, its
        // speed raised from 6 to 6.6.
        rb.gameObject.SendMessage("OnTriggerEnter2D", Make("Raket", "Player", 1, 0).AddComponent<Collider2D>());
        Assert.Equal(6.6, rb.linearVelocity.magnitude, 3);
        Assert.True(rb.linearVelocity.x < 0);
        Assert.InRange(rb.linearVelocity.y / rb.linearVelocity.x, -0.3f, 0.3f);

        rb.GetComponent<Ball>().maksimumHiz = 7;
        var ai = Make("AIRaket", "raket", -1, 0).AddComponent<Collider2D>();
        rb.gameObject.SendMessage("OnTriggerEnter2D", ai);
        // Two more hits would take 6.6 past 7 by the step seen above, so ending at exactly 7 shows
        // the cap.
        rb.gameObject.SendMessage("OnTriggerEnter2D", ai);
        Assert.Equal(7, rb.linearVelocity.magnitude, 3);
        Assert.True(rb.linearVelocity.x > 0);
    }

    [Fact]
    public void GoalWallParksBallAndRelaunchesItASecondLaterOtherTriggersAreLogged()
    {
        var rb = StartBall(3, 2);
        var v = rb.linearVelocity;
        // The Untagged SolDuvar is one of the other triggers: the ball only logs it, naming the
        // wall, and keeps its velocity; the UstDuvar tag is what parks the ball at the origin.
        Assert.Contains("SolDuvar", Logged(rb.gameObject, "OnTriggerEnter2D", Make("SolDuvar").AddComponent<Collider2D>()));
        Assert.Equal(v, rb.linearVelocity);

        rb.gameObject.SendMessage("OnTriggerEnter2D", Make("UstDuvar", "UstDuvar").AddComponent<Collider2D>());
        Assert.Equal(Vector3.zero, rb.transform.position);
        // Engine.Frame sends Update too, and Update relaunches a stopped ball in the earlier test,
        // so zero after 0.75 s shows the parked ball is left alone; by 1.25 s it moves again.
        for (int i = 0; i < 3; i++) Engine.Frame();
        Assert.Equal(Vector2.zero, rb.linearVelocity);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(6, rb.linearVelocity.magnitude, 3);
    }

    [Fact]
    public void HiziSifirlaKeepsDirectionAtStartSpeed()
    {
        var rb = StartBall();
        rb.linearVelocity = new Vector2(0, -15);
        rb.GetComponent<Ball>().HiziSifirla();
        // (0, -15) is rescaled to length 6 with its direction kept.
        Assert.Equal(new Vector2(0, -6), rb.linearVelocity);
    }

    [Fact]
    public void AIPaddleStartsBesideBallAndFollowsItsHeightWithinBounds()
    {
        var ball = Make("Ball", "Ball", -6, 1);
        var ai = Make("AIRaket").AddComponent<AIRaket>();
        ai.ball = ball.transform;
        ai.gameObject.SendMessage("Start");
        // Ball at (-6, 1): the paddle starts 1.5 to its right at the same height.
        Assert.Equal(new Vector3(-4.5f, 1, 0), ai.transform.position);

        ball.transform.position = new Vector3(0, 10, 0);
        ai.gameObject.SendMessage("Update");
        // One Update moves y from 1 to 2.25, a step of 1.25, which at deltaTime 0.25 is 5 units a
        // second.
        Assert.Equal(new Vector3(-4.5f, 2.25f, 0), ai.transform.position);
        ai.gameObject.SendMessage("Update");
        ai.gameObject.SendMessage("Update");
        // 2.25 + 1.25 reaches 3.5 and the next Update leaves it there, so 3.5 is the upper bound.
        Assert.Equal(3.5f, ai.transform.position.y);

        ball.transform.position = new Vector3(0, -10, 0);
        Object.Destroy(ball);
        ai.gameObject.SendMessage("Update");
        // ai.ball now compares equal to null, since a component's liveness follows its object's,
        // so the paddle ignores the ball's last y of -10.
        Assert.Equal(3.5f, ai.transform.position.y);
    }

    [Fact]
    public void AIPaddleHitSendsBallRightAtEightAndMayMistakeUntilReset()
    {
        var ball = Make("Ball", "Ball", 0, 2);
        var rb = ball.AddComponent<Rigidbody2D>();
        var ai = Make("AIRaket").AddComponent<AIRaket>();
        ai.ball = ball.transform;
        // Each pass resets the paddle to 0 below the ball at y 2; the loop ends once an Update
        // moves it down instead, and relies on that turning up within 500 hits.
        for (int i = 0; i < 500 && ai.transform.position.y >= 0; i++)
        {
            ai.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = ball });
            Assert.Equal(8, rb.linearVelocity.magnitude, 3);
            // A range of -x to x needs x of at least |y|: rightward, no steeper than 45 degrees.
            Assert.InRange(rb.linearVelocity.y, -rb.linearVelocity.x, rb.linearVelocity.x);
            ai.transform.position = Vector3.zero;
            ai.gameObject.SendMessage("Update");
        }
        Assert.Equal(-1.25f, ai.transform.position.y);

        ai.ResetAI();
        ai.gameObject.SendMessage("Update");
        Assert.Equal(0, ai.transform.position.y);
    }

    [Fact]
    public void PlayerPaddleFollowsMouseWorldPointWithinBounds()
    {
        var camera = Make("Main Camera", "MainCamera").AddComponent<Camera>();
        var paddle = Make("Raket", "Player").AddComponent<RaketMouseTakip>();
        paddle.maxX = 5;
        Input.mousePosition = new Vector3(520, 420, 10);
        paddle.gameObject.SendMessage("Update");
        // (520, 420) maps to x (1040 - 800) * 5 / 600 = 2 and y (840 - 600) * 5 / 600 = 2.
        Assert.Equal(new Vector3(2, 2, 0), paddle.transform.position);

        camera.transform.position = new Vector3(-5, 0, -10);
        Input.mousePosition = new Vector3(0, 600, 10);
        paddle.gameObject.SendMessage("Update");
        // With the camera at x -5, (0, 600) maps to about (-11.67, 5), which the paddle limits to
        // (-8, 3.5).
        Assert.Equal(new Vector3(-8, 3.5f, 0), paddle.transform.position);
    }

    [Fact]
    public void GoalScoresForOtherSideAndDestroysOnlyTheBall()
    {
        var score = MakeScore();
        var goal = Make("SolDuvar").AddComponent<GoalTrigger>();
        goal.isLeftGoal = true;
        goal.gameObject.SendMessage("Start");
        var paddle = Make("Raket", "Player").AddComponent<Collider2D>();
        goal.gameObject.SendMessage("OnTriggerEnter2D", paddle);
        // The goal ignores an object not tagged Ball, so the paddle is not destroyed.
        Assert.True(paddle);

        var ball = Make("Ball", "Ball").AddComponent<Collider2D>();
        goal.gameObject.SendMessage("OnTriggerEnter2D", ball);
        // The left goal credits the right-hand number.
        Assert.Equal("0 : 1", score.scoreText.text);
        Assert.False(ball);
    }

    [Fact]
    public void AddScoreShowsLeftColonRight()
    {
        var score = MakeScore();
        score.AddScore(true);
        score.AddScore(true);
        score.AddScore(false);
        // true adds to the left number.
        Assert.Equal("2 : 1", score.scoreText.text);
    }

    [Fact]
    public void PitchBoundsAreReadFromWallsByNameOrWarned()
    {
        Make("SolDuvar", x: -9);
        Make("SagDuvar", x: 9);
        Make("UstDuvar", y: 5);
        var pitch = Make("Saha");
        pitch.AddComponent<SahaSinirlari>();
        Assert.Contains("Warning: Duvarlardan biri", Logged(pitch, "Start"));

        Make("AltDuvar", y: -5);
        // Bounds come from the named walls' positions: x from SolDuvar and SagDuvar, y from
        // AltDuvar and UstDuvar.
        Assert.Contains("X sınırları: -9 ile 9\nY sınırları: -5 ile 5", Logged(pitch, "Start"));
    }

    [Fact]
    public void FramesCarryBallIntoGoal()
    {
        Time.deltaTime = 0.02f;
        var score = MakeScore();
        var goal = Make("SolDuvar", x: -9);
        var wall = goal.AddComponent<Collider2D>();
        wall.size = new Vector2(0.5f, 10);
        wall.isTrigger = true;
        goal.AddComponent<GoalTrigger>().isLeftGoal = true;
        // StartBall's Start sets started, so Engine.Frame does not launch the ball a second time.
        var rb = StartBall(-7, 0);
        rb.gameObject.AddComponent<Collider2D>().size = new Vector2(0.3f, 0.3f);

        rb.linearVelocity = new Vector2(-6, 0);
        // Boxes touch once the centres are under (0.5 + 0.3) / 2 = 0.4 apart, at ball x -8.6; at
        // 0.12 a frame from -7 that is the 14th frame.
        for (int i = 0; i < 100 && rb; i++) Engine.Frame();
        Assert.False(rb);
        Assert.Equal("0 : 1", score.scoreText.text);
    }
}
