// Stand-in for the Unity engine's player loop, with Time, Input, PlayerPrefs, scenes and the small
// types beside them: not Unity itself. Engine is the host's part: the start registers its scene builders,
// sets the keys held and runs one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        // (host) the scene builders, by build index.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        // (host) the keys held in this frame, and those of them pressed in this frame.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        // (host) how many scenes have been loaded.
        public static int loads;

        internal static int frame, nextId;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(GameObject, float)> destroys = new List<(GameObject, float)>();
        static bool unloading;
        static int pending = -1;
        static AsyncOperation pendingOperation;

        // (host) one frame: Start of the new, FixedUpdate, physics, WaitForFixedUpdate, Update, null and
        // WaitForSeconds, LateUpdate, then due destroys and a pending scene load.
        public static void Frame() {
            for (bool again = true; again;) {
                again = false;
                foreach (var b in behaviours.ToArray()) {
                    if (!b.live || b.started) continue;
                    b.started = again = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate, the physics step and WaitForFixedUpdate run exactly once per Frame
            // here. Unity runs them zero or more times a frame, as many fixed steps as the elapsed
            // time needs.
            Each("FixedUpdate");
            Physics.Step();
            Resume(c => c.wait is WaitForFixedUpdate);
            Each("Update");
            Resume(c => c.wait == null ? c.frame < frame : c.wait is WaitForSeconds && Time.time >= c.until);
            Each("LateUpdate");
            foreach (var d in destroys.Where(d => d.Item2 <= Time.time).ToArray()) {
                destroys.Remove(d);
                DestroyNow(d.Item1);
            }
            down.Clear();
            if (pending >= 0) Load();
            frame++;
        }

        internal static void LoadScene(int index, AsyncOperation operation) {
            if (unloading) return;
            pending = index;
            pendingOperation = operation;
        }

        // Every object of the old scene gets OnDisable, then OnDestroy, and is dropped; then the new one is built.
        static void Load() {
            unloading = true;
            foreach (var b in behaviours.ToArray()) Sync(b);
            foreach (var b in behaviours.ToArray()) if (b.awoken) Call(b, "OnDestroy");
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics.touching.Clear();
            unloading = false;
            int index = pending;
            pending = -1;
            scenes[index]();
            if (pendingOperation != null) pendingOperation.isDone = true;
            loads++;
        }

        static void Each(string message) {
            foreach (var b in behaviours.ToArray()) if (b.live && b.started) Call(b, message);
        }

        static void Resume(Func<Coroutine, bool> due) {
            foreach (var c in coroutines.ToArray()) if (!c.done && due(c)) Step(c);
        }

        internal static void Step(Coroutine c) {
            c.frame = frame;
            if (!c.routine.MoveNext()) {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        internal static void Attach(Component c, GameObject g) {
            c.gameObject = g;
            c.id = nextId++;
            c.Reset();
            g.components.Add(c);
            if (c is Collider k) colliders.Add(k);
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            // As Unity's serializer does, a new component gets empty events where it has none.
            foreach (var f in Fields(b.GetType()).Where(f => f.FieldType == typeof(UnityEvent) && f.GetValue(b) == null))
                f.SetValue(b, new UnityEvent());
        }

        // Awake and OnEnable or OnDisable as this object and its children become active or inactive.
        internal static void Sync(GameObject g) {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Sync(b);
            foreach (var child in g.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void Sync(MonoBehaviour b) {
            bool active = !unloading && b.gameObject.activeInHierarchy;
            if (active && !b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!active) b.StopAllCoroutines();
            bool live = active && b.enabled;
            if (live == b.live) return;
            b.live = live;
            Call(b, live ? "OnEnable" : "OnDisable");
        }

        static void DestroyNow(GameObject g) {
            g.destroyed = true;
            Sync(g);
            g.transform.parent?.children.Remove(g.transform);
            var all = new List<GameObject>();
            Gather(g, all);
            foreach (var o in all) {
                foreach (var b in o.components.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
                objects.Remove(o);
                behaviours.RemoveAll(b => b.gameObject == o);
                colliders.RemoveAll(c => c.gameObject == o);
            }
        }

        static void Gather(GameObject g, List<GameObject> all) {
            all.Add(g);
            foreach (var child in g.transform.children) Gather(child.gameObject, all);
        }

        // Instantiate: a copy whose references to the original's objects and components point at the copy's own.
        internal static GameObject Copy(GameObject original) {
            var map = new Dictionary<Object, Object>();
            var copy = original.CopyTree(map, null);
            foreach (var c in map.Values.OfType<Component>()) {
                foreach (var f in Fields(c.GetType())) {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mine)) f.SetValue(c, mine);
                }
            }
            Sync(copy);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // The fields that a script or engine type declares, below Component's own.
        static FieldInfo[] Fields(Type type) {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != typeof(Component); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fields[type] = list.ToArray();
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Messages are found by name, private ones too, once per type.
        internal static void Call(object target, string name, params object[] args) {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m)) {
                for (var t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            try {
                m?.Invoke(target, args);
            }
            catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s in this stub, so deltaTime is fixed and time is frame ×
        /// 0.02. For example, WaitForSeconds(1) resumes after 50 calls of Frame, however long they
        /// take. Unity's deltaTime varies and its time follows the clock.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return Engine.frame * 0.02f; } }
    }

    /// <summary>
    /// Only nine keys exist here, so Enum.Parse in Program's key command rejects any other name
    /// with an ArgumentException. Unity's KeyCode has many more members.
    /// </summary>
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, LeftShift, Z, X, C }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
    }

    public static class Debug
    {
        // There is no renderer: nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    // Kept as key=value lines in PlayerPrefs.txt in the working directory.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path)) {
                    foreach (var line in File.ReadAllLines(path)) {
                        int i = line.IndexOf('=');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue) {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll() {
            Values.Clear();
            File.Delete(path);
        }

        /// <summary>
        /// Each Set rewrites the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string value) {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Here progress is only ever 0 or 1, while Unity's passes through the values between as
        /// the load goes on.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class Camera : Behaviour
    {
        // A plain top-down projection: 32 pixels a unit, the camera at the middle of a 1280 x 720 screen.
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * 32 + 640, (position.z - c.z) * 32 + 360, c.y - position.y);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Both load at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex, null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
            var operation = new AsyncOperation();
            Engine.LoadScene(sceneBuildIndex, operation);
            return operation;
        }
    }
}
