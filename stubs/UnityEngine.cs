// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): only the
// members that the game's scripts call. It draws nothing and plays no sound. The host calls
// Engine.Frame() for each frame: it moves rigidbodies, sends OnTriggerEnter for colliders that
// began to overlap (circles on the x-z plane), runs Start and Update, then invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>The angle in degrees between two directions, 0 to 180.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            if (d < 1e-10f) return 0;
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / d;
            return (float)(Math.Acos(Math.Clamp(cos, -1f, 1f)) * 180 / Math.PI);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>
        /// Never returns max in this stub, since NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable, with fixed defaults, in this stub; in Unity, Screen.width and height are
        /// read-only and report the display.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class Input
    {
        /// <summary>
        /// Settable in this stub so the host can place touches; in Unity it is read-only and
        /// follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed, settable step in this stub, so every Frame advances the same time; Unity's
        /// deltaTime is read-only and measured each frame.
        /// </summary>
        public static float deltaTime { get; set; } = 0.02f;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>A copy of the original's components, started active under parent at position.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(false);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
            }
            copy.SetActive(true);
            return copy;
        }

        /// <summary>Disables the object and drops it from the scene.</summary>
        public static void Destroy(GameObject obj)
        {
            obj.SetActive(false);
            GameObject.all.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeSelf && c is MonoBehaviour b) b.Enable();
            return c;
        }

        /// <summary>Awake at the first activation, then OnEnable; OnDisable when switched off. Children are not touched.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) b.Enable();
                else b.Send("OnDisable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position and angles are the parent's plus the local ones; parents neither rotate nor scale.</summary>
    public class Transform : Component
    {
        Transform parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public void SetParent(Transform p)
        {
            Vector3 pos = position, angles = eulerAngles;
            parent = p;
            position = pos;
            eulerAngles = angles;
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>Calls the method of that name, private ones too, if this behaviour has one.</summary>
        internal void Send(string method, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
            {
                m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(GetType(), method)] = m;
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Scheduled { behaviour = this, method = methodName, at = Engine.now + time, rate = repeatRate });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.behaviour == this); }

        /// <summary>
        /// A coroutine started during Update whose yield is not a WaitForSeconds is resumed again
        /// later in the same Frame, since its time equals now. Unity resumes it in the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Scheduled c = new Engine.Scheduled { behaviour = this, routine = routine };
            if (Engine.Resume(c)) Engine.coroutines.Add(c);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side of the engine: one call a frame.</summary>
    public static class Engine
    {
        internal class Scheduled
        {
            public MonoBehaviour behaviour;
            public string method;
            public IEnumerator routine;
            public float at, rate;
        }

        internal static float now;
        internal static readonly List<Scheduled> invokes = new List<Scheduled>();
        internal static readonly List<Scheduled> coroutines = new List<Scheduled>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Resume(Scheduled c)
        {
            if (!c.routine.MoveNext()) return false;
            c.at = now + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            List<GameObject> active = GameObject.all.Where(o => o.activeSelf).ToList();
            foreach (Rigidbody body in active.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                // There is no gravity and no collision response in this stub: a body moves only by
                // its velocity. Unity applies gravity by default.
                if (!body.isKinematic) body.transform.position += body.velocity * Time.deltaTime;
            }

            List<Collider> colliders = active.SelectMany(o => o.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
                    float reach = (colliders[i].transform.localScale.x + colliders[j].transform.localScale.x) / 2;
                    // Every pair of active colliders is tested as circles on x-z, with no trigger
                    // flag or Rigidbody needed. Unity uses the collider's real shape and sends
                    // OnTriggerEnter only when one side is a trigger and one has a Rigidbody.
                    if ((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z) < reach * reach) overlaps.Add((colliders[i], colliders[j]));
                }
            }
            foreach ((Collider a, Collider b) in overlaps.Where(p => !touching.Contains(p)).ToList())
            {
                // Asked again before each side: the first call may switch either object off.
                if (a.gameObject.activeSelf && b.gameObject.activeSelf) SendAll(a.gameObject, "OnTriggerEnter", b);
                if (a.gameObject.activeSelf && b.gameObject.activeSelf) SendAll(b.gameObject, "OnTriggerEnter", a);
            }
            touching = overlaps;

            foreach (MonoBehaviour b in GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.gameObject.activeSelf) continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                b.Send("Update");
            }

            foreach (Scheduled i in invokes.Where(i => i.at <= now).ToList())
            {
                i.at += i.rate;
                if (invokes.Contains(i) && i.behaviour.gameObject.activeSelf) i.behaviour.Send(i.method);
            }
            coroutines.RemoveAll(c => !c.behaviour.gameObject.activeSelf);
            foreach (Scheduled c in coroutines.Where(c => c.at <= now).ToList())
            {
                if (!Resume(c)) coroutines.Remove(c);
            }
        }

        static void SendAll(GameObject o, string method, params object[] args)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) b.Send(method, args);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collider : Component { }

    public class MeshCollider : Collider { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Color color { get; set; }
        /// <summary>Nothing is drawn here, so a texture is taken and not kept.</summary>
        public void SetTexture(string name, Texture value) { }
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; }
        public Material[] materials => new[] { material };
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; }
    }

    /// <summary>100 screen pixels are one world unit.</summary>
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position / 100f;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { Debug.Log("sound: " + clip.name + (loop ? " (loop)" : "")); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
        public Color color { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Color color { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
