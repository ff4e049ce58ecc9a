// Stand-in for the game engine (no engine here): the running scene, frames, time, input, resources and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and its life cycle: while it is being built nothing runs; Begin wakes the active
    /// objects (Awake, then OnEnable), and each Step is one frame (Start, Update, coroutines, then
    /// the destroys that are due).
    /// </summary>
    public static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Each Step advances game time by this fixed amount, unlike Unity, whose deltaTime follows
        /// the real time each frame took.
        /// </summary>
        public static float FrameTime = 1f / 30f;
        public static bool Started { get; private set; }
        public static int Frame { get; private set; }

        /// <summary>
        /// Takes an object out of the scene: a prefab or an asset, seen only through its copies.
        /// </summary>
        public static T MakeAsset<T>(T asset) where T : Object
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            roots.Remove(go);
            return asset;
        }

        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            destroys.Clear();
            Started = false;
            Frame = 0;
            Time.Reset();
            Resources.Clear();
        }

        public static void Begin()
        {
            Started = true;
            foreach (GameObject root in roots.ToList()) WakeTree(root);
        }

        public static void Step()
        {
            Frame++;
            Time.Advance(FrameTime);
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToList()) Collect(root, behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.started || !Live(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in behaviours)
                if (Live(mb)) Call(mb, "Update");
            // Coroutines resume after every Update, as in Unity, but this stub calls no
            // FixedUpdate or LateUpdate, which Unity calls each frame.
            foreach (Coroutine r in routines.ToList())
                if (!r.done && r.ready) r.Run();
            routines.RemoveAll(r => r.done);
            foreach (var d in destroys.ToList())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                Destroy(d.Key);
            }
            Input.EndFrame();
        }

        private static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        private static void Collect(GameObject go, List<MonoBehaviour> into)
        {
            if (!go.activeSelf) return;
            into.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, into);
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void StopRoutines(GameObject go)
        {
            foreach (Coroutine r in routines)
            {
                for (Transform t = r.owner.transform; t != null; t = t.parent)
                    if (t.gameObject == go) r.done = true;
            }
        }

        /// <summary>
        /// Calls a message method (Awake, Start, Update...) the way the engine does: any access,
        /// declared on the script or a base; an exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(object target, string message)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if ((object)obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void Destroy(Object obj)
        {
            // Destroying calls no OnDisable or OnDestroy here, unlike Unity, which sends both to
            // the scripts of the destroyed object.
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                StopRoutines(go);
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                // Coroutines of a destroyed script keep running here, unlike Unity, which stops
                // them with the script.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode
    {
        A = 97
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        /// <summary>
        /// The start's key press: the key is down for the next frame.
        /// </summary>
        public static void Press(KeyCode key) { pressed.Add(key); }

        internal static void EndFrame() { pressed.Clear(); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// The start's registration of an asset under its path.
        /// </summary>
        public static void Register(string path, Object asset) { assets[path] = Scene.MakeAsset(asset); }

        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!assets.TryGetValue(path, out Object asset)) return null;
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go) return go.components.FirstOrDefault(systemTypeInstance.IsInstanceOfType);
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public static class Application
    {
        private static string _path;

        /// <summary>
        /// A folder for this user by default; a run or a test can set it.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_path == null)
                    _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CardBattle");
                Directory.CreateDirectory(_path);
                return _path;
            }
            set { _path = value; }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }
}
