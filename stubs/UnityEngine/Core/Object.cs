// Stand-in for Unity's Object: identity, "destroyed equals null", Destroy, Instantiate (tree copy) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Implemented by non-Object field values that Instantiate must copy itself (UnityEvent keeps its persistent calls).
    internal interface ICopyable { object CopyWith(Func<Object, Object> remap); }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0)
        {
            if (!Dead(obj)) Engine.destroys.Add((obj, Engine.now + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            // In this stub a child object marks its whole root as kept. Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (g is not null) g.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject g) return (T)Clone(g, parent, null);
            if (original is Component c) return (T)Clone(c.gameObject, parent, c);
            var o = (Object)((Object)original).MemberwiseClone();
            o.id = ++lastId;
            o.name += "(Clone)";
            return (T)o;
        }

        static Object Clone(GameObject source, Transform parent, Component wanted)
        {
            var map = new Dictionary<Object, Object>();
            Func<Object, Object> remap = o => o is not null && map.TryGetValue(o, out var c) ? c : o;
            GameObject root;
            Engine.hold++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                if (parent is not null) root.transform.SetParent(parent, false);
                foreach (var pair in map)
                    if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, remap);
            }
            finally { Engine.hold--; }
            root.SyncTree();
            return wanted is null ? root : map[wanted];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, self = s.activeSelf };
            if (s.transform is RectTransform sr) g.ToRect().sizeDelta = sr.sizeDelta;
            Transform st = s.transform, t = g.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            map[s] = g;
            map[st] = t;
            foreach (var c in s.comps)
                if (c is not Transform) map[c] = g.Add((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in st.kids) CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return g;
        }

        // Scripts: public and [SerializeField] fields; engine types (this assembly): all their data fields.
        static void CopyFields(Component s, Component d, Func<Object, Object> remap)
        {
            for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool script = t.Assembly != typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (!script || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(d, CopyValue(f.GetValue(s), remap));
            }
            if (s is Behaviour b) ((Behaviour)d).on = b.on;
        }

        static object CopyValue(object v, Func<Object, Object> remap)
        {
            switch (v)
            {
                case Object o: return remap(o);
                case ICopyable c: return c.CopyWith(remap);
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), remap), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, remap));
                    return nl;
                default: return v;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) return g;
                var c = g.Get(type);
                if (c is not null) return c;
            }
            return null;
        }
    }
}
