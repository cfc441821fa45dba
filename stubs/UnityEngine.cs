// Stand-in for the Unity engine, the host program that runs the game's scripts; Unity itself is not
// rebuilt. It holds only the members the game calls, the scene's objects in one list and a plain
// frame loop (Engine) that the example drives. Positions are world positions: a child does not
// move with its parent, and a rotation is only the way an object faces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() { return name; }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag; Unity would also send OnEnable or OnDisable at once and awaken a
        /// never-active object, while here Awake waits for the next frame.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake and OnEnable inside AddComponent; here Awake and Start wait for the
            // next Engine.Frame.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // A name, or a path of names such as "a/b/c"; only active objects are found.
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && EndsWith(o.transform, names, names.Length - 1));
        }

        private static bool EndsWith(Transform t, string[] names, int i)
        {
            return t != null && t.name == names[i] && (i == 0 || EndsWith(t.parent, names, i - 1));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive children are searched too; Unity's GetComponentInChildren skips inactive
        /// objects unless asked to include them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return gameObject.components.OfType<T>()
                .Concat(transform.children.Select(c => c.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// When no component has the method, nothing happens here; Unity's default SendMessage logs
        /// an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName) { Engine.Send(gameObject, methodName, null); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, steps = routine }); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.LookRotation(new Vector3(0, 0, 1));
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 forward { get { return rotation.forward; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }

    public class Collider : Component
    {
        // Every collider is a sphere around its object's position.
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Disabled cameras count here; Unity's Camera.main takes only an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(); } }
        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        /// <summary>
        /// Only an exact zero gives zero here; Unity also returns zero for very small magnitudes.
        /// </summary>
        public Vector3 normalized { get { var m = magnitude; return m > 0 ? this * (1 / m) : zero; } }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    // Only the way an object faces; there is no roll.
    public struct Quaternion
    {
        internal Vector3 forward;

        /// <summary>
        /// A zero vector gives a zero forward here, whereas Unity logs a warning and returns the
        /// identity rotation facing +z.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) { return new Quaternion { forward = forward.normalized }; }

        public override string ToString() { return forward.ToString(); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        internal static double time;
    }

    // Kept in memory for as long as the program runs.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return saved.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return saved.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
        public static void DeleteAll() { saved.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum KeyCode { None, C }

    public static class Input
    {
        // The keys that are down during the next frame.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;

        // The monitor's own resolution.
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

        /// <summary>
        /// The refresh rate is ignored and the size changes at once; Unity applies the refresh rate
        /// and switches when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// A fixed, writable field here; Unity's is read-only and reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    // The host's part: the scene's objects and the frame loop.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal double resumeAt;
            internal int frame;
        }

        // Loads a scene afresh: no object or coroutine of the old one is left, then build makes the new one.
        public static void Load(Action build)
        {
            // Old objects are dropped without OnDisable or OnDestroy, which Unity sends when a
            // scene unloads.
            objects.Clear();
            routines.Clear();
            build();
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;
            foreach (var c in Object.FindObjectsOfType<Component>().Where(c => !c.awoken))
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            var colliders = Object.FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any pair with a trigger counts, by sphere distance; Unity sends trigger
                    // messages only when one of the two has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        Send(a.gameObject, "OnTriggerStay", b);
                        Send(b.gameObject, "OnTriggerStay", a);
                    }
                }
            Each("Update");
            foreach (var r in routines.Where(r => r.frame < frame && r.resumeAt <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy) Resume(r);
            }
            Each("LateUpdate");
            Input.keysDown.Clear();
        }

        private static void Each(string message)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
                Call(b, message, null);
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext()) return;
            var wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            routine.frame = frame;
            routines.Add(routine);
        }

        // Sends a message to every component of the object, as Unity's messages do, private methods included.
        public static void Send(GameObject target, string message, object argument)
        {
            foreach (var c in target.components.ToList())
                Call(c, message, argument);
        }

        private static void Call(Component c, string message, object argument)
        {
            var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}
