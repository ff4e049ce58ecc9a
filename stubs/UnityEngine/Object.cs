// Stand-in for the game engine (no engine here): objects, components, instantiation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Scene.QueueDestroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Scene.roots.ToList())
            {
                T found = root.transform.Search<T>(true);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A deep copy of the object's tree; references inside the tree point at the copies.
        /// Only public and [SerializeField] fields of the game's scripts are copied, as the engine does.
        /// </summary>
        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (Scene.Started && copy.activeSelf) Scene.WakeTree(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in from.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                // Plain delegate fields are copied here and pointed at the copies, unlike Unity,
                // which does not serialize delegates, so a clone there does not get the
                // original's.
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object target && map.TryGetValue(target, out Object t)
                        ? Delegate.CreateDelegate(x.GetType(), t, x.Method) : x).ToArray());
                case Events.UnityEvent e:
                    return e.Copy(x => (Delegate)Remap(x, map));
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                // Other values go over as they are, so a List or an int[] field is shared by
                // original and copy here, unlike Unity, which gives the copy its own serialized
                // list or array.
                default:
                    return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform here, unlike Unity, which gives a plain
            // Transform.
            Attach(new RectTransform());
            Scene.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Turning an object off calls no OnDisable here, unlike Unity, which sends it to the
            // scripts that stop being active.
            if (was && !activeInHierarchy) Scene.StopRoutines(this);
            else if (!was && activeInHierarchy && Scene.Started) Scene.WakeTree(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return transform.Search<T>(false); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (Scene.Started && activeInHierarchy && c is MonoBehaviour mb) Scene.Wake(mb);
            return c;
        }

        /// <summary>
        /// Finds an active object by name, or by a path "A/B/C" of names ending at it.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject root in Scene.roots.ToList())
            {
                Transform found = root.transform.Search<Transform>(true, t => t.Matches(path));
                if (found != null) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            // Turning a script off calls no OnDisable here, unlike Unity, which does.
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Scene.Call(mb, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>
        /// The routine starts even on an inactive object here, unlike Unity, which refuses to start
        /// it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Coroutine(this, routine);
            Scene.routines.Add(r);
            r.Run();
            return r;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Activator.CreateInstance<T>();
            // Only Awake is called here, unlike Unity, which also calls OnEnable on a new
            // ScriptableObject.
            Scene.Call(instance, "Awake");
            return instance;
        }
    }

    public sealed class Coroutine
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private int _frame;
        private float _until;
        private WWW _www;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal MonoBehaviour owner { get { return _owner; } }

        internal bool ready { get { return Scene.Frame > _frame && Time.time >= _until && (_www == null || _www.isDone); } }

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds game time, a WWW its request,
        /// and a yielded IEnumerator runs nested to its end.
        /// </summary>
        internal void Run()
        {
            while (!done && _stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); done = true; return; }
                if (done) return;
                if (!more) { _stack.Pop(); continue; }
                _frame = Scene.Frame;
                _until = 0;
                _www = null;
                switch (top.Current)
                {
                    case WaitForSeconds w: _until = Time.time + w.seconds; return;
                    case IEnumerator nested: _stack.Push(nested); continue;
                    case WWW www: _www = www; return;
                    // Anything else, including a Coroutine returned by StartCoroutine, waits one
                    // frame here, unlike Unity, which waits for a yielded Coroutine to end.
                    default: return;
                }
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
