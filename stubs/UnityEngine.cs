// Stand-in for the Unity engine (UnityEngine and TMPro): only the members that src/, the example
// and the tests call, and Engine.Frame, the engine's frame loop, for the host to call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) => o is not null && o.Alive;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity delays destruction to the end of the frame, but this stub marks the object at
        /// once; destroying a component sets a flag that Component.Alive ignores, so unlike Unity
        /// the component stays true.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            GameObject.all.Remove(o as GameObject);
        }

        public static T FindFirstObjectByType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        public string name, tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name) => all.Find(g => g.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;

        // Calls the method, private ones included, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Alive => gameObject.Alive;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        readonly List<(string method, float time)> invokes = new();

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
        public bool IsInvoking(string methodName) => invokes.Exists(i => i.method == methodName);

        internal void Call(string methodName, object value = null)
        {
            if (methodName == "Start") started = true;
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal void RunDueInvokes()
        {
            foreach (var i in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(i);
                Call(i.method);
            }
        }
    }

    /// <summary>
    /// Unlike Unity's, this body has no gravity, mass or drag: only linearVelocity moves it, once a
    /// frame in Engine.Frame.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    // A box centred on the object's position.
    public class Collider2D : Component
    {
        public Vector2 size;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // Orthographic camera.
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => GameObject.all.Find(g => g.CompareTag("MainCamera"))?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (2 * p.x - pixelWidth) * orthographicSize / pixelHeight,
                c.y + (2 * p.y - pixelHeight) * orthographicSize / pixelHeight, c.z + p.z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new(0, 0);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? new(x / magnitude, y / magnitude) : zero;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Min(float a, float b) => System.Math.Min(a, b);
    }

    public static class Random
    {
        static readonly System.Random rng = new();
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + value * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// A settable field here, where Unity's Time.deltaTime is read-only.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // The engine's side: one call a frame.
    public static class Engine
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new();

        internal static List<T> Live<T>() => GameObject.all.SelectMany(g => g.components).OfType<T>().ToList();

        /// <summary>
        /// Unity moves bodies and sends contact messages before Update; this frame runs Start and
        /// Update first, then advances time, due Invokes, movement and contacts.
        /// </summary>
        public static void Frame()
        {
            foreach (var s in Live<MonoBehaviour>()) if (s && !s.started) s.Call("Start");
            foreach (var g in GameObject.all.ToList()) if (g) g.SendMessage("Update");
            Time.time += Time.deltaTime;
            foreach (var s in Live<MonoBehaviour>()) if (s) s.RunDueInvokes();
            foreach (var rb in Live<Rigidbody2D>())
                rb.transform.position = (Vector2)rb.transform.position + rb.linearVelocity * Time.deltaTime;

            // Each new overlap gets one enter message per side: unlike Unity, no stay or exit
            // messages, no Rigidbody2D needed, and solid boxes pass through each other instead of
            // being pushed apart.
            var colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if (Mathf.Abs(p.x - q.x) * 2 >= a.size.x + b.size.x || Mathf.Abs(p.y - q.y) * 2 >= a.size.y + b.size.y)
                        touching.Remove((a, b));
                    else if (a && b && touching.Add((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        object With(Collider2D other) => trigger ? other : new Collision2D { gameObject = other.gameObject };
                        a.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", With(b));
                        b.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", With(a));
                    }
                }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
