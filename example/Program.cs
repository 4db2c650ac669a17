// Does the engine's part with the stand-in in stubs/: lays out in code what the scene would hold,
// then plays frames until a goal destroys the ball or the frame limit is reached.
using TMPro;
using UnityEngine;

// Every object built here gets a box collider of the given width and height centred on (x, y);
// isTrigger decides whether the stub's contacts send OnTriggerEnter2D or OnCollisionEnter2D.
GameObject Make(string name, string tag, float x, float y, float width, float height, bool isTrigger)
{
    var g = new GameObject(name) { tag = tag };
    g.transform.position = new Vector3(x, y, 0);
    var box = g.AddComponent<Collider2D>();
    box.size = new Vector2(width, height);
    box.isTrigger = isTrigger;
    return g;
}

var camera = new GameObject("Main Camera") { tag = "MainCamera" };
camera.transform.position = new Vector3(0, 0, -10);
camera.AddComponent<Camera>();
var score = new GameObject("ScoreManager").AddComponent<ScoreManager>();
score.scoreText = score.gameObject.AddComponent<TextMeshProUGUI>();
score.scoreText.text = "0 : 0";
new GameObject("Saha").AddComponent<SahaSinirlari>();
Make("SolDuvar", "Untagged", -9, 0, 0.5f, 10, true).AddComponent<GoalTrigger>().isLeftGoal = true;
Make("SagDuvar", "Untagged", 9, 0, 0.5f, 10, true).AddComponent<GoalTrigger>();
Make("UstDuvar", "UstDuvar", 0, 5, 18, 0.5f, true);
Make("AltDuvar", "AltDuvar", 0, -5, 18, 0.5f, true);
var ball = Make("Ball", "Ball", -7.5f, 0, 0.3f, 0.3f, false);
ball.AddComponent<Rigidbody2D>();
ball.AddComponent<Ball>();
// The AI paddle's box is solid and the player's is a trigger, so the ball meets the first through
// OnCollisionEnter2D and the second through OnTriggerEnter2D.
var ai = Make("AIRaket", "raket", 0, 0, 0.3f, 1.5f, false).AddComponent<AIRaket>();
ai.ball = ball.transform;
var player = Make("Raket", "Player", 7, 0, 0.3f, 1.5f, true).AddComponent<RaketMouseTakip>();
player.maxX = 7;
// With the camera at the origin, size 5 and the stub's 800 by 600 screen, this point maps to world
// (6.5, 0.5).
Input.mousePosition = new Vector3(790, 330, 10);

// The ball turns false once destroyed; 3000 frames of 0.02 s cap the run at 60 seconds of game
// time.
for (int frame = 1; frame <= 3000 && ball; frame++)
{
    Engine.Frame();
    if (frame % 25 == 0 && ball)
        System.Console.WriteLine($"frame {frame}: ball y {ball.transform.position.y:F2}, AI paddle y {ai.transform.position.y:F2}, player's paddle y {player.transform.position.y:F2}");
}
System.Console.WriteLine("Score: " + score.scoreText.text);
