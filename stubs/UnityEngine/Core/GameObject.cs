// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and the script life cycle (messages by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Live scene objects (prefabs and destroyed ones are not in it); prefab roots made by the host.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>(), prefabs = new List<GameObject>();
        internal static IEnumerable<GameObject> SceneObjects => scene.ToArray();
        internal readonly List<Component> comps = new List<Component>();
        /// <summary>on: the life cycle sees the object as active in a scene (OnEnable sent); keep: DontDestroyOnLoad.</summary>
        internal bool self = true, isPrefab, on, dying, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }
        internal GameObject(string name, bool prefab, Type[] components)
        {
            this.name = name;
            isPrefab = prefab;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.go = this;
            comps.Add(transform);
            if (!prefab) { scene.Add(this); on = true; }
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer in this stub; Unity accepts only 0 to 31 and logs an error
        /// for anything else.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag in this stub; Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p is null || transform.p.go.activeInHierarchy);
        internal bool Live => self && !isPrefab && !dying && !destroyed && (transform.p is null || transform.p.go.Live);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Sync();
        }

        /// <summary>Brings the messages in line with the activity of this object and its children: Awake/OnEnable or OnDisable.</summary>
        internal void Sync()
        {
            bool now = Live;
            if (now != on)
            {
                on = now;
                foreach (var c in comps.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed)
                    {
                        if (on != now) break;
                        if (now) m.Wake(); else m.Sleep();
                    }
            }
            foreach (var k in transform.kids.ToArray()) k.go.Sync();
        }

        internal void ToPrefab()
        {
            isPrefab = true;
            scene.Remove(this);
            foreach (var k in transform.kids) k.go.ToPrefab();
        }

        internal void Bury()
        {
            destroyed = true;
            scene.Remove(this);
            foreach (var c in comps) c.destroyed = true;
            foreach (var k in transform.kids) k.go.Bury();
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types)
                    if (t != null && GetComponent(t) is null) AddComponent(t);
            var c = Attach((Component)Activator.CreateInstance(componentType, true));
            Fill(c);
            if (on && c is MonoBehaviour m) m.Wake();
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(comps.OfType<T>());
            foreach (var k in transform.kids) k.go.Collect(list, includeInactive);
        }

        /// <summary>Calls the method (private included, with the argument or none as declared) on every enabled script.</summary>
        internal void SendToScripts(string method, object arg)
        {
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour m && m.awoken && m.enabled && !m.destroyed) m.Call(method, arg);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && m.awoken && go.on) { if (value) m.Wake(); else m.Sleep(false); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Scripts that have had Awake (live), and those still waiting for Start.</summary>
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>(), waiting = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        internal bool awoken, started, onSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => Coroutine.Start(this, Call(methodName) as IEnumerator, methodName);
        public void StopCoroutine(string methodName) => Coroutine.Stop(this, methodName);
        public void StopAllCoroutines() => Coroutine.Stop(this, null);

        internal void Wake()
        {
            if (!awoken) { awoken = true; live.Add(this); waiting.Add(this); Call("Awake"); }
            if (enabled && !onSent && go.on && !destroyed) { onSent = true; Call("OnEnable"); }
        }

        internal void Sleep(bool stop = true)
        {
            if (onSent) { onSent = false; Call("OnDisable"); }
            if (stop) Coroutine.Stop(this, null);
        }

        /// <summary>Calls a message on this script: the first method of that name with at most one parameter, in its own or a base type.</summary>
        internal object Call(string method, object arg = null)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m.Item1 = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[key] = m = (m.Item1, m.Item1?.GetParameters().Length ?? 0);
            }
            if (m.Item1 == null) return null;
            try { return m.Item1.Invoke(this, m.Item2 == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Host.Report(e.InnerException); return null; }
        }

        /// <summary>Start for every script that is enabled and active and has not started (also those made during this).</summary>
        internal static void RunStarts()
        {
            live.RemoveAll(m => m.destroyed);
            for (int i = 0; i < waiting.Count;)
            {
                var m = waiting[i];
                if (m.destroyed) waiting.RemoveAt(i);
                else if (m.enabled && m.go.on)
                {
                    waiting.RemoveAt(i);
                    m.started = true;
                    if (m.Call("Start") is IEnumerator e) m.StartCoroutine(e);
                }
                else i++;
            }
        }

        internal static void Each(string method)
        {
            foreach (var m in live.ToArray())
                if (m.started && !m.destroyed && m.enabled && m.go.on) m.Call(method);
        }
    }
}
