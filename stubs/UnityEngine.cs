// Stand-in for the Unity engine, which cannot run here: no renderer, no physics engine, no device.
// It holds only the members that the game's scripts and the example call, and runs them as Unity
// would: scene loads, frames, messages, coroutines, Invoke, box contacts and simple rigid bodies.
// Engine, at the end, is the stand-in's own class (not Unity's): it registers scenes and steps frames.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Takes effect at once, where Unity destroys at the end of the frame. OnDestroy is never
        /// sent, and a destroyed component stays in its object's list, so GetComponent can still
        /// return it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // As in Unity, a running script hears OnDisable as it goes.
            (obj as GameObject)?.components.OfType<MonoBehaviour>().Where(Engine.Runs).ToList().ForEach(b => b.Send("OnDisable"));
            (obj as GameObject)?.components.ForEach(c => c.destroyed = true);
            obj.destroyed = true;
        }

        /// <summary>
        /// Accepts only a GameObject; a component, which Unity accepts for its object, fails the
        /// cast.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        // As in Unity, a destroyed object compares equal to null.
        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Only sets the flag: unlike Unity, it sends no OnEnable or OnDisable, and a script on an
        /// object activated later never gets Awake.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity calls Awake on an added script at once; here only Load wakes scripts, so a script
        /// added outside a scene build gets Start but never Awake or OnEnable.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// A tag that was never defined gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // Objects have no children here: the object itself is searched.
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls a message (Awake, Update, OnCollisionEnter...) if this script declares it.
        internal object Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(string methodName) => Engine.StartRoutine(this, (IEnumerator)Send(methodName));
        public void Invoke(string methodName, float time) => Engine.StartRoutine(this, Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Transform transform;
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeAll = 126 }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Sets the position at once, where Unity moves the body on the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        // The body is pushed away from the explosion, whose centre sits upwardsModifier lower.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // Radius and mode are ignored: any body gets the full force as a change of velocity,
            // with no falloff and no mass, where Unity applies nothing beyond the radius.
            velocity += (transform.position - explosionPosition + new Vector3(0, upwardsModifier, 0)).normalized * explosionForce;
        }

        public void AddTorque(Vector3 torque) => angularVelocity += torque * Time.deltaTime;

        /// <summary>
        /// Bodies never push against colliders. Contacts only send messages, so a non-kinematic
        /// body with gravity falls through platforms, unlike in Unity.
        /// </summary>
        internal void Step()
        {
            if (isKinematic) return;
            if (useGravity && !Frozen(RigidbodyConstraints.FreezePositionY)) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            var p = transform.position;
            var move = velocity * Time.deltaTime;
            if (!Frozen(RigidbodyConstraints.FreezePositionX)) p.x += move.x;
            if (!Frozen(RigidbodyConstraints.FreezePositionY)) p.y += move.y;
            if (!Frozen(RigidbodyConstraints.FreezePositionZ)) p.z += move.z;
            transform.position = p;
            if (constraints != RigidbodyConstraints.FreezeAll) transform.Rotate(angularVelocity * Mathf.Rad2Deg * Time.deltaTime);
        }

        bool Frozen(RigidbodyConstraints axis) => (constraints & axis) != 0;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color blue => new Color(0, 0, 1);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // Kept as Euler angles: Rotate adds to them.
    public struct Quaternion
    {
        /// <summary>
        /// Unlike Unity's, these angles are not wrapped into 0 to 360, so repeated Rotate calls can
        /// leave y at 450.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Abs(float f) => System.Math.Abs(f);
        public static int CeilToInt(float f) => (int)System.Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 60 frames per second, where Unity measures each frame; Time.time is the frame
        /// count divided by 60.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Screen
    {
        public static int width => 1080;
    }

    public enum KeyCode { A = 97 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keysHeld.Contains(key);
    }

    // Editor only: draws nothing here.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    // No renderer: the screenshot is a blank placeholder file under the name given.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize) => File.WriteAllBytes(filename, new byte[0]);
    }

    // Kept in a file in the working folder, so values last between runs once saved.
    public static class PlayerPrefs
    {
        internal const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        internal static void Reload() => values = null;
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// The stand-in's own host (not Unity's): registers scenes by name, loads them and steps frames.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static string activeScene;
        internal static int frame;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        /// <summary>A fresh world: no objects, scenes, time, handlers or services; saved prefs are read again.</summary>
        public static void NewWorld()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear(); components.Clear(); routines.Clear(); scenes.Clear(); contacts.Clear(); keysHeld.Clear();
            frame = 0;
            activeScene = null;
            PlayerPrefs.Reload();
            Lean.Touch.LeanTouch.OnFingerTap = null;
            Lean.Touch.LeanTouch.OnFingerSwipe = null;
            EazyTools.SoundManager.SoundManager.audios.Clear();
            Advertisements.Advertisement.initialized = false;
            Advertisements.Advertisement.end = 0;
            GooglePlayGames.PlayGamesPlatform.Instance = null;
            Social.Active = null;
            Purchasing.UnityPurchasing.owned.Clear();
        }

        public static void AddScene(string name, System.Action build) => scenes[name] = build;

        // Objects not kept by DontDestroyOnLoad go; the scene is built, then woken in creation order.
        internal static void Load(string name)
        {
            objects.Where(o => !o.keep).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            activeScene = name;
            int first = components.Count;
            scenes[name]();
            foreach (var script in components.Skip(first).OfType<MonoBehaviour>().ToList())
            {
                if (!script.gameObject.activeSelf) continue;
                script.Send("Awake");
                if (Runs(script)) script.Send("OnEnable");
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeSelf);

        internal static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeSelf;

        /// <summary>
        /// Overlap is tested on axis-aligned boxes sized by position and scale, ignoring rotation.
        /// Unity sends contact messages only when a Rigidbody is involved, and that is not checked
        /// here.
        /// </summary>
        static bool Touching(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            return System.Math.Abs(pa.x - pb.x) <= (sa.x + sb.x) / 2 && System.Math.Abs(pa.y - pb.y) <= (sa.y + sb.y) / 2
                && System.Math.Abs(pa.z - pb.z) <= (sa.z + sb.z) / 2;
        }

        static void Notify(Component target, string message, object arg)
        {
            foreach (var script in target.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!script.destroyed) script.Send(message, arg);
            }
        }

        // Both sides of a contact hear of it: a trigger message gets the other collider, a collision one a Collision.
        static void NotifyBoth(Collider a, Collider b, string message, bool trigger)
        {
            Notify(a, message, trigger ? b : new Collision { transform = b.transform });
            Notify(b, message, trigger ? a : new Collision { transform = a.transform });
        }

        static void FindContacts()
        {
            var colliders = components.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeSelf).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Touching(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var (a, b) in now.Except(contacts))
            {
                bool trigger = a.isTrigger || b.isTrigger;
                NotifyBoth(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
            }
            // OnTriggerExit, OnTriggerStay and OnCollisionStay are never sent here.
            foreach (var (a, b) in contacts.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                NotifyBoth(a, b, "OnCollisionExit", false);
            }
            contacts = now;
        }

        // A coroutine runs at once to its first yield, then on after null or WaitForEndOfFrame (next
        // frame) or WaitForSeconds (game time); it goes on when its script is disabled.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.frame = frame;
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        public static void Frame()
        {
            frame++;
            components.OfType<Rigidbody>().Where(b => !b.destroyed && b.gameObject.activeSelf).ToList().ForEach(b => b.Step());
            FindContacts();
            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                if (Runs(script)) { script.started = true; script.Send("Start"); }
            }
            foreach (var script in scripts) if (Runs(script) && script.started) script.Send("Update");
            foreach (var routine in routines.ToList())
            {
                // Only destroying the object ends a routine; Unity also stops it when the object
                // is deactivated.
                if (routine.owner.gameObject.destroyed) routines.Remove(routine);
                else if (frame > routine.frame && Time.time >= routine.until && !Advance(routine)) routines.Remove(routine);
            }
            foreach (var script in scripts) if (Runs(script) && script.started) script.Send("LateUpdate");
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++) Frame();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        System.Action calls;
        public void AddListener(System.Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        System.Action<T> calls;
        public void AddListener(System.Action<T> call) => calls += call;
        public void Invoke(T value) => calls?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool value = true;
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

        // Raises onValueChanged only when the value changes.
        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        /// <summary>
        /// The scene is built and woken within this call, where Unity loads it on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        // The only loaded scene cannot be unloaded, as in Unity.
        public static bool UnloadScene(string sceneName) => false;
    }
}
