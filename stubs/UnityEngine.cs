// Stand-in for the Unity engine (UnityEngine with its UI, EventSystems, SceneManagement and Events
// parts): a plain engine that lets the game's scripts run outside Unity. It keeps GameObjects,
// components and their messages (Awake, OnEnable, Start, Update, LateUpdate, OnTriggerEnter2D),
// coroutines, simulated time, box colliders, PlayerPrefs in a text file and scene loading; it draws
// nothing. The host program (host/) builds the scenes and runs the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: scenes, frames, touches.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        /// <summary>Scene builders by name, as Unity's scene list.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The first finger on the screen, or null.</summary>
        public static Touch? touch;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time, unscaledTime;
        internal static float deltaTime;
        internal static bool building;
        static int _frame;
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<GameObject> _destroying = new List<GameObject>();
        static readonly List<AsyncOperation> _loading = new List<AsyncOperation>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => o);

        /// <summary>Forgets every object, time and state, and reads PlayerPrefs again.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Kill(o); _coroutines.Clear(); _destroying.Clear(); _loading.Clear(); _touching.Clear();
            DG.Tweening.Tweener.KillAll();
            time = unscaledTime = 0; deltaTime = 0; _frame = 0; touch = null;
            Time.timeScale = 1;
            EventSystem.current = null;
            PlayerPrefs.Reload();
        }

        /// <summary>Destroys the current scene's objects (but DontDestroyOnLoad ones) and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) Kill(o);
            int first = objects.Count;
            building = true;
            try { Scenes[name](); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                if (o.activeInHierarchy) ActiveChanged(o, true);
        }

        public static void Run(float seconds)
        {
            double end = unscaledTime + seconds - 1e-6;
            while (unscaledTime < end) Step();
        }

        /// <summary>One frame: physics, Start, Update, coroutines, tweens, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            _frame++;
            unscaledTime += FrameTime;
            deltaTime = FrameTime * Time.timeScale;
            time += deltaTime;
            Physics();
            var scripts = Behaviours<MonoBehaviour>().ToList();
            foreach (var mb in scripts)
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in scripts) if (Live(mb)) Call(mb, "Update");
            RunCoroutines(false);
            DG.Tweening.Tweener.UpdateAll(deltaTime, FrameTime);
            foreach (var mb in scripts) if (Live(mb)) Call(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var o in _destroying.ToList()) Kill(o);
            _destroying.Clear();
            var op = _loading.FirstOrDefault(a => a.allowSceneActivation);
            if (op != null) { _loading.Clear(); LoadScene(op.sceneName); }
        }

        internal static void Load(AsyncOperation op) => _loading.Add(op);

        static bool Live(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static IEnumerable<T> Behaviours<T>() where T : Component =>
            objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToList());

        internal static void Destroy(GameObject o) { if (o && !_destroying.Contains(o)) _destroying.Add(o); }

        static void Kill(GameObject o)
        {
            if (!o) return;
            foreach (Transform c in o.transform.children.ToList()) Kill(c.gameObject);
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            o.transform.parent?.children.Remove(o.transform);
            objects.Remove(o);
        }

        /// <summary>Awake once, then OnEnable, for a component whose object is active.</summary>
        internal static void Awaken(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && c) { Call(c, "OnEnable"); b.OnBecameEnabled(); }
        }

        /// <summary>Runs OnEnable (and a first Awake) down a tree that became active, or stops its coroutines.</summary>
        internal static void ActiveChanged(GameObject o, bool active)
        {
            if (building) return;
            foreach (var c in o.components.ToList())
            {
                if (active) Awaken(c);
                else foreach (var co in _coroutines.Where(k => k.owner == c)) co.done = true;
            }
            foreach (Transform t in o.transform.children.ToList())
                if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, active);
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var m = Method(c.GetType(), method);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e) => Console.Error.WriteLine("Exception: " + e);

        static MethodInfo Method(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return _methods[(type, name)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Report(e); return; }
            co.wait = co.routine.Current;
            co.frame = _frame;
            if (co.wait is WaitForSeconds w) co.resumeAt = time + w.seconds;
            if (co.wait is WaitForSecondsRealtime r) co.resumeAt = unscaledTime + r.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                bool ready;
                if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.frame == _frame) ready = false;
                else if (co.wait is WaitForSeconds) ready = time >= co.resumeAt - 1e-6;
                else if (co.wait is WaitForSecondsRealtime) ready = unscaledTime >= co.resumeAt - 1e-6;
                else ready = true;
                if (ready && !co.done) Advance(co);
            }
            _coroutines.RemoveAll(k => k.done);
        }

        /// <summary>Sends OnTriggerEnter2D to both sides of each pair of colliders that starts to overlap.</summary>
        static void Physics()
        {
            var live = Behaviours<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    BoxCollider2D a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter2D is sent in this stub. Unity also sends OnTriggerStay2D
                    // and OnTriggerExit2D, and OnCollisionEnter2D for colliding non-trigger pairs.
                    foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter2D", b);
                    foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter2D", a);
                }
            _touching = now;
        }

        /// <summary>Copies a tree with its components; references inside the tree point at the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool was = building;
            building = true;
            var root = CloneTree(original, null, map);
            building = was;
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in Fields(c.GetType()))
                    if (f.GetValue(c) is Object v && map.TryGetValue(v, out var copy)) f.SetValue(c, copy);
            root.name = original.name + "(Clone)";
            return root;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name, o.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = o.tag; g.layer = o.layer; g.activeSelf = o.activeSelf;
            g.transform.parent = parent;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localScale = o.transform.localScale;
            g.transform.localEulerAngles = o.transform.localEulerAngles;
            map[o] = g; map[o.transform] = g.transform;
            foreach (var c in o.components.Where(c => !(c is Transform)))
            {
                var copy = c.Copy();
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var t in o.transform.children.ToList()) CloneTree(t.gameObject, g.transform, map);
            return g;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) yield return f;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (b && ReferenceEquals(a, b)) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is destroyed here: a component passed in becomes null and nothing
        /// happens. Unity's Object.Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj as GameObject);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = Engine.Clone((GameObject)(Object)original);
            if (go.activeInHierarchy) Engine.ActiveChanged(go, true);
            return (T)(Object)go;
        }

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var go = Engine.Clone((GameObject)(Object)original);
            go.transform.position = position;
            if (go.activeInHierarchy) Engine.ActiveChanged(go, true);
            return (T)(Object)go;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Behaviours<Component>().OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // While Engine.building is set, Awake waits for the scene build to finish. Unity runs
            // Awake inside AddComponent on an active object.
            if (!Engine.building && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            components.OfType<T>().Concat(transform.children
                .Where(t => includeInactive || t.gameObject.activeSelf)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        /// <summary>Calls the named method, public or not, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) Engine.Call(mb, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy()
        {
            // MemberwiseClone copies every field shallowly, private ones too, so a list field is
            // the same list in the copy. Unity's Instantiate copies serialized fields by value.
            var c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (value && awoken && gameObject.activeInHierarchy)
                {
                    if (this is MonoBehaviour) Engine.Call(this, "OnEnable");
                    OnBecameEnabled();
                }
            }
        }
        internal virtual void OnBecameEnabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.started = false;
            return c;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent == null ? this : _parent.root;
        public Vector3 position
        {
            // Position is the parent's position plus the local one, with no rotation or scale
            // applied, unlike Unity's Transform.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public void SetParent(Transform p)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            position = world;
            if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
        }

        /// <summary>Finds a child, or a descendant by a path such as "Reward/Text", active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        /// <summary>
        /// Adds the angles to localEulerAngles whatever relativeTo says, whereas Unity's
        /// Space.World rotates about the world axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) =>
            localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 screen, unlike Unity, which reports the device's size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Debug
    {
        /// <summary>
        /// Logs go to standard error, unlike Unity's console, which keeps standard output free for
        /// the printed screen.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class Random
    {
        /// <summary>
        /// System.Random takes the place of Unity's generator, so the same seed gives different
        /// numbers than in Unity.
        /// </summary>
        static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive is never returned, although Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>The unsigned angle in degrees between two vectors.</summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            float d = from.magnitude * to.magnitude;
            return d < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / d, -1, 1)) * 180 / Math.PI);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This struct has no components at all, while Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    /// <summary>Saved values, kept in the text file named by UNITY_PLAYERPREFS (default PlayerPrefs.txt).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt";

        internal static void Reload() => _values = null;

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        _values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
                    }
                return _values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // The whole file is rewritten on every Set, whereas Unity writes PlayerPrefs to its
            // own storage on Save or on quit.
            File.WriteAllLines(FilePath, _values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>
        /// At most one touch, the one Engine.touch holds; Unity reports every finger.
        /// </summary>
        public static int touchCount => Engine.touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => Engine.touch.Value;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.Behaviours<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        /// <summary>Screen pixels to world units for an orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Handles an orthographic camera only and ignores the camera's rotation, unlike Unity,
            // which also handles perspective cameras.
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What was played, at what volume after the listener's, for the host to show.</summary>
        public readonly List<string> played = new List<string>();
        /// <summary>
        /// Records the clip name and the volume scaled by AudioListener.volume instead of playing
        /// any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip.name + " " + volumeScale * AudioListener.volume);
    }

    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of size around the object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            // Sizes are not scaled by the transform and there is no offset, unlike Unity's
            // BoxCollider2D. Boxes that only touch at an edge do not count as overlapping.
            return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y;
        }

        /// <summary>Distance along the ray to the box, or -1 when the ray misses it.</summary>
        internal float Hit(Vector2 origin, Vector2 direction)
        {
            Vector3 c = transform.position;
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { c.x - size.x / 2, c.y - size.y / 2 }, hi = { c.x + size.x / 2, c.y + size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return far < Math.Max(near, 0) ? -1 : (float)Math.Max(near, 0);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled collider on the masked layers along the ray.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float length = direction.magnitude;
            var unit = new Vector2(direction.x / length, direction.y / length);
            foreach (var c in Engine.Behaviours<BoxCollider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Hit(origin, unit);
                if (d >= 0 && d <= distance && (hit.collider == null || d < hit.distance)) hit = new RaycastHit2D { collider = c, distance = d };
            }
            return hit;
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        /// <summary>The stand-in has no state machine, so no state name matches.</summary>
        public bool IsName(string name) => false;
    }

    /// <summary>Parameters only; the one state's normalized time grows by 1 a second from enabling.</summary>
    public class Animator : Behaviour
    {
        Dictionary<int, object> _parameters = new Dictionary<int, object>();
        double _since, _unscaledSince;
        public AnimatorUpdateMode updateMode;

        /// <summary>
        /// Not Unity's hash function, so ids differ from Unity's numbers, though names and ids
        /// hashed here agree with each other.
        /// </summary>
        public static int StringToHash(string name) => name.Aggregate(17, (h, ch) => h * 31 + ch);
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => _parameters.TryGetValue(id, out var v) && (bool)v;
        public void SetInteger(string name, int value) => _parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => _parameters.TryGetValue(StringToHash(name), out var v) ? (int)v : 0;
        /// <summary>
        /// Always false; Unity reports transitions between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
        {
            normalizedTime = (float)(updateMode == AnimatorUpdateMode.UnscaledTime ? Engine.unscaledTime - _unscaledSince : Engine.time - _since)
        };

        internal override void OnBecameEnabled() { _since = Engine.time; _unscaledSince = Engine.unscaledTime; }

        internal override Component Copy()
        {
            var c = (Animator)base.Copy();
            c._parameters = new Dictionary<int, object>(_parameters);
            return c;
        }
    }

    /// <summary>Calls a static method of the stand-in class that has the Java class's name.</summary>
    public class AndroidJavaClass
    {
        readonly Type _type;
        /// <summary>
        /// Looks up a C# type by the Java class's name and calls its static method through
        /// reflection, where Unity calls into Java.
        /// </summary>
        public AndroidJavaClass(string className) { _type = Type.GetType(className, true); }
        public void CallStatic(string methodName, params object[] args) => _type.GetMethod(methodName).Invoke(null, args);
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the first frame in which activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // The operation here has no progress or isDone, both of which Unity's AsyncOperation
            // has.
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.Load(op);
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();
        public void Invoke() { foreach (var l in _listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        internal override void OnBecameEnabled() => current = this;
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
        public Color color = Color.white;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public SpriteState spriteState;
    }

    public class Slider : Selectable
    {
        public float value;
    }
}
