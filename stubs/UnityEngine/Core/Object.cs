// Stand-in for the Unity engine: Object (null-like when destroyed, Instantiate, Destroy), ScriptableObject, TextAsset, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        static bool Same(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public override bool Equals(object o) => o is Object x ? Same(this, x) : o is null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static readonly List<(Object o, double t)> doomed = new List<(Object, double)>();
        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) doomed.Add((obj, Host.time + t)); }

        /// <summary>Keeps a root object through scene loads (the engine ignores it for a child, with a warning).</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g is null) return;
            if (g.transform.p is null) g.keep = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        /// <summary>Destroys what is due (Destroy(obj, t) after t seconds of scaled time); run at the end of the frame.</summary>
        internal static void RunDestroys(bool all = false)
        {
            if (all) { doomed.Clear(); return; }
            for (int i = 0; i < doomed.Count;)
                if (doomed[i].t <= Host.time + 1e-6) { var o = doomed[i].o; doomed.RemoveAt(i); Kill(o); } else i++;
        }

        internal static void Kill(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g) { g.dying = true; g.Sync(); g.transform.Detach(); g.Bury(); }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here. Unity also keeps the Transform,
                // but it logs an error saying that destroying it is not permitted.
                if (c is Transform) return;
                if (c is MonoBehaviour m) m.Sleep();
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, true, position, rotation);

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (or of a component's object): new components of the same types,
        /// serialized fields copied (all fields of the engine's own components), references into the hierarchy remapped.
        /// </summary>
        static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            // No null or destroyed check is made, so a null original ends in a
            // NullReferenceException and a destroyed one is still cloned, whereas Unity throws an
            // ArgumentException for either. Other Objects are copied shallowly here and keep their
            // name, while Unity copies their serialized data and appends "(Clone)".
            if (original is not GameObject && original is not Component)
            {
                var copy = (Object)((Object)original).MemberwiseClone();
                copy.destroyed = false;
                return (T)copy;
            }
            var src = original as GameObject ?? ((Component)(Object)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            t.p = null;
            foreach (var g in map.Values.OfType<GameObject>()) { g.isPrefab = false; GameObject.scene.Add(g); }
            if (!place) { t.lp = src.transform.position; t.lr = src.transform.rotation; t.ls = src.transform.lossyScale; }
            else { t.position = position; t.rotation = rotation; }
            root.Sync();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, true, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { layer = s.layer, tag = s.tag };
            g.self = s.self;
            map[s] = g;
            foreach (var c in s.comps)
            {
                var d = c is Transform ? g.transform : g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var k in s.transform.kids) CloneTree(k.go, map, pairs);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            for (var k = s.GetType(); k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType)
            {
                if (k == typeof(MonoBehaviour)) continue;
                bool engine = k.Assembly == typeof(Object).Assembly;
                foreach (var f in k.GetFields(Fields))
                    if (engine || Serialized(f)) f.SetValue(d, CopyValue(f.GetValue(s), map, 0));
            }
            Fill(d);
        }

        static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Storable(f.FieldType);

        /// <summary>As the engine's serializer does, a serialized field left null gets "", an empty array or list, or a new instance of its [Serializable] class.</summary>
        internal static void Fill(object o, int depth = 0)
        {
            for (var k = o.GetType(); k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                {
                    var t = f.FieldType;
                    if (!Serialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsAbstract || depth > 6) continue;
                    var v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                    if (Deep(t)) Fill(v, depth + 1);
                    f.SetValue(o, v);
                }
        }

        static bool Deep(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        /// <summary>
        /// Any struct counts as storable here, and so do nested collections such as int[][] or
        /// List&lt;List&lt;int&gt;&gt;. Unity serializes only [Serializable] custom structs and no
        /// nested collections, so Fill and cloning reach fields that Unity would skip.
        /// </summary>
        static bool Storable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Deep(t)
            || t.IsArray && t.GetArrayRank() == 1 && Storable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a when a.Rank == 1:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return r;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) n.Add(CopyValue(x, map, depth));
                    return n;
            }
            if (!Deep(v.GetType()) || depth > 9) return v;
            var c = RuntimeHelpers.GetUninitializedObject(v.GetType());
            for (var k = v.GetType(); k != null && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Fields)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity calls Awake and OnEnable on a new ScriptableObject. This stub only constructs
            // the object and fills its null serialized fields, with no callbacks.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Fill(o);
            return o;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }
}
