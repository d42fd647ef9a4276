// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): a plain host, not
// a rebuilt engine. It sends the scripts' messages, runs frames, coroutines and a flat-ground physics, and
// keeps the state of what would be drawn or heard; nothing is rendered or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// A console host for the game's scripts: Engine builds levels through a callback, sends
    /// MonoBehaviour messages by reflection, and steps frames, coroutines and a box-overlap
    /// physics, while the other types only hold state.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", r, g, b);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    /// <summary>The int Range leaves out its upper bound; the float Range can give either bound.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Time
    {
        internal static double now, sinceLoad;
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)sinceLoad;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub; in Unity it draws a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>What OpenURL last opened, and whether Quit was called: the host reads both.</summary>
        public static string openedURL;
        public static bool quitRequested;
        /// <summary>
        /// Only records the URL, where Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; }
        /// <summary>
        /// Only sets the flag, where Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
    }

    /// <summary>
    /// Values live only in memory and Engine.Reset clears them, whereas Unity saves them between
    /// sessions.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string key) => strings.TryGetValue(key, out var s) ? s : "";
        public static void SetString(string key, string value) { strings[key] = value; }
    }

    public static class Screen
    {
        /// <summary>
        /// A settable, fixed 800 in this stub; in Unity, Screen.width is read-only and reports the
        /// actual screen width.
        /// </summary>
        public static int width = 800;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class RenderSettings { public static Color fogColor; }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original, null);
            copy.transform.position = position;
            foreach (GameObject go in copy.Tree().Where(g => g.activeInHierarchy).ToList()) Engine.Wake(go);
            return copy;
        }
        /// <summary>
        /// Ignores anything other than a GameObject, whereas Unity's Destroy also removes a single
        /// component.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject go) Engine.doomed.Add(go); }
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) foreach (GameObject g in go.Tree()) g.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal bool dead, prefab, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }
        public bool activeInHierarchy => activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading && !prefab && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            List<GameObject> before = Tree().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (prefab || Engine.loading) return;
            foreach (GameObject g in Tree().ToList())
            {
                bool was = before.Contains(g), now = g.activeInHierarchy;
                if (now && !was) Engine.Wake(g);
                if (was && !now) Engine.SendAll(g, "OnDisable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
        internal virtual Component CopyTo(GameObject to)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = to;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        /// <summary>
        /// Always returns null, whereas Unity returns the Coroutine it started.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); return null; }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Invoke(this, Engine.Find(GetType(), methodName, 0)));
        public static void print(object message) => Debug.Log(message);
        internal override Component CopyTo(GameObject to)
        {
            MonoBehaviour c = (MonoBehaviour)base.CopyTo(to);
            c.awoken = c.started = false;
            return c;
        }
    }

    /// <summary>World position only: children follow their parent, and a new parent keeps the position.</summary>
    public class Transform : Component, IEnumerable
    {
        Vector3 pos;
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position
        {
            get => pos;
            set { Vector3 d = value - pos; pos = value; foreach (Transform c in children) c.position += d; }
        }
        public Transform parent
        {
            get => par;
            set { par?.children.Remove(this); par = value; value?.children.Add(this); }
        }
        /// <summary>
        /// Always points straight up; Unity's follows the transform's rotation.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);
        /// <summary>
        /// These ignore rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => pos + p;
        public Vector3 TransformDirection(Vector3 d) => d;
        public void Translate(Vector3 t) { position += t; }
        /// <summary>
        /// Does nothing here; in Unity it turns the transform toward the point.
        /// </summary>
        public void LookAt(Vector3 target) { }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        internal Vector3 force;
        /// <summary>
        /// Lacks Unity's ForceMode overload, and forces build up until the next physics step.
        /// </summary>
        public void AddForce(Vector3 f) { force += f; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Size => Vector3.zero;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal bool Overlaps(Collider o)
        {
            // Treats both shapes as axis-aligned boxes and ignores rotation, unlike Unity's
            // oriented colliders.
            Vector3 d = transform.position + center - o.transform.position - o.center, s = (Size + o.Size) / 2;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Size => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Size => new Vector3(2 * radius, 2 * radius, 2 * radius);
    }

    /// <summary>Taken as the box around it.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => name == state;
    }

    /// <summary>Keeps its bools and speed; its state is what the host last played, as no controller is written.</summary>
    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        public float speed = 1f;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// layerIndex is ignored here; Unity reads that layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        internal override Component CopyTo(GameObject to)
        {
            Animator c = (Animator)base.CopyTo(to);
            c.bools = new Dictionary<string, bool>(bools);
            return c;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public Color startColor;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Material
    {
        public string name;
        public Material(string name) { this.name = name; }
    }

    public class SkinnedMeshRenderer : Component { public Material material; }

    /// <summary>A flat ground at y = 0, and boxes that overlap.</summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>Hits the ground when the ray points down, reaches it and the mask holds any layer.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            // Only the flat ground at y 0 can be hit, never a collider, and any nonzero mask
            // counts, whereas Unity tests the colliders on the masked layers.
            if (layerMask == 0 || direction.y >= 0 || origin.y < 0) return false;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            return origin.y * length / -direction.y <= maxDistance;
        }

        internal static void Reset() { contacts.Clear(); }

        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.scene.Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody r in live.SelectMany(g => g.GetComponents<Rigidbody>()))
            {
                if (!r.isKinematic)
                {
                    r.velocity += (gravity + r.force / r.mass) * dt;
                    Vector3 p = r.transform.position + r.velocity * dt;
                    if (p.y < 0) { p.y = 0; if (r.velocity.y < 0) r.velocity.y = 0; }
                    r.transform.position = p;
                }
                r.force = Vector3.zero;
            }
            List<(Collider c, Rigidbody r)> cols = live.SelectMany(g => g.GetComponents<Collider>()).Select(c => (c, c.attachedRigidbody)).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i].c, b = cols[j].c;
                    // Contacts are only reported, and non-trigger bodies are never pushed apart as
                    // in Unity; only the ground stops a fall.
                    if ((cols[i].r == null && cols[j].r == null) || cols[i].r == cols[j].r || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    Contact(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
                }
            foreach ((Collider a, Collider b) in contacts)
                if (!now.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Contact(a, b, "Exit");
            contacts = now;
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Tell(a, b, phase, trigger);
            Tell(b, a, phase, trigger);
        }

        static void Tell(Collider self, Collider other, string phase, bool trigger)
        {
            object arg = trigger ? other : (object)new Collision(other.gameObject);
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Engine.SendAll(self.gameObject, message, arg);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) Engine.SendAll(r.gameObject, message, arg);
        }
    }

    /// <summary>
    /// The host's side: builds a level through BuildLevel, sends the messages, runs frames of 1/60 s with a
    /// fixed step of 0.02 s, and the coroutines.
    /// </summary>
    public static class Engine
    {
        public static Action<int> BuildLevel;
        /// <summary>Every object in the level, for the host to look at.</summary>
        public static IEnumerable<GameObject> Objects => scene;
        internal static int frameCount;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int pendingLevel = -1;
        internal static bool loading;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double fixedTime;

        class Routine { public MonoBehaviour owner; public IEnumerator it; public double until; public int frame; }

        /// <summary>A new run: nothing in the level, time and saved prefs cleared, Random seeded.</summary>
        public static void Reset(int seed)
        {
            foreach (GameObject go in scene.ToList()) Kill(go);
            scene.Clear(); doomed.Clear(); routines.Clear(); Physics.Reset(); PlayerPrefs.strings.Clear();
            Time.now = Time.sinceLoad = fixedTime = 0; Time.timeScale = 1; Time.deltaTime = 0; frameCount = 0;
            pendingLevel = -1; Application.quitRequested = false; Application.openedURL = null;
            UnityEngine.EventSystems.EventSystem.current.pointerOverUI = false;
            Random.InitState(seed);
        }

        /// <summary>Drops the level's objects but those kept, builds level n, then wakes what is active.</summary>
        public static void LoadLevel(int n)
        {
            foreach (GameObject go in scene.Where(g => !g.kept).ToList()) Kill(go);
            routines.RemoveAll(r => r.owner.gameObject.dead);
            Time.sinceLoad = 0;
            loading = true;
            try { BuildLevel(n); } finally { loading = false; }
            foreach (GameObject go in scene.Where(g => g.activeInHierarchy && !g.kept).ToList()) Wake(go);
        }

        /// <summary>Takes an object and its children out of the level, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Tree()) { g.prefab = true; scene.Remove(g); }
            return go;
        }

        /// <summary>A level asked for in the frame before is loaded at the start of this one.</summary>
        public static void Frame()
        {
            if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; LoadLevel(n); }
            frameCount++;
            double dt = Time.timeScale / 60.0;
            Time.now += dt; Time.sinceLoad += dt;
            foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.awoken && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
            for (fixedTime += dt; fixedTime >= 0.02; fixedTime -= 0.02)
            {
                Time.deltaTime = 0.02f;
                foreach (MonoBehaviour mb in Live()) Send(mb, "FixedUpdate");
                Physics.Step(0.02f);
            }
            Time.deltaTime = (float)dt;
            foreach (MonoBehaviour mb in Live()) Send(mb, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.gameObject.dead || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frameCount && Time.now >= r.until && !Step(r)) routines.Remove(r);
            }
            foreach (MonoBehaviour mb in Live()) Send(mb, "LateUpdate");
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnGUI");
            foreach (GameObject go in doomed.ToList()) Kill(go);
            doomed.Clear();
        }

        static List<MonoBehaviour> Live() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Kill(GameObject go)
        {
            if (go.dead) return;
            if (go.activeInHierarchy) foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToList()) SendAll(g, "OnDisable");
            foreach (GameObject g in go.Tree().ToList()) { g.dead = true; scene.Remove(g); }
            go.transform.parent = null;
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject c = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            c.transform.position = original.transform.position;
            c.transform.parent = parent;
            foreach (Component k in original.components.Where(k => !(k is Transform))) c.components.Add(k.CopyTo(c));
            foreach (Transform child in original.transform.children.ToList()) Copy(child.gameObject, c.transform);
            return c;
        }

        internal static void Wake(GameObject go) { foreach (Component c in go.components.ToList()) Wake(c); }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            Send(mb, "OnEnable");
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, args);
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (mb.gameObject.dead) return;
            MethodInfo m = Find(mb.GetType(), message, args.Length);
            if (m != null) Invoke(mb, m, args);
        }

        internal static MethodInfo Find(Type type, string name, int arity)
        {
            if (!methods.TryGetValue((type, name, arity), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arity);
                methods[(type, name, arity)] = m;
            }
            return m;
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.it.MoveNext()) return false;
            r.until = Time.now + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frameCount;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>Set by the host while the pointer is over a UI element.</summary>
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}
