// Stand-in for Unity's GameObject: components, activation, lookup by name, path and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, keep, isPrefab;
        public int layer;
        /// <summary>
        /// This is a plain field here, so any string is accepted; in Unity, setting a tag that is
        /// not defined in the project throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            tr = (Transform)Add(new Transform());
            Engine.roots.Add(tr);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.p is null || tr.p.go.activeInHierarchy);
        internal bool inScene => !destroyed && !tr.root.go.isPrefab;

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            SyncTree();
        }

        internal List<GameObject> Tree(List<GameObject> list = null)
        {
            list ??= new List<GameObject>();
            list.Add(this);
            foreach (var c in tr.kids) c.go.Tree(list);
            return list;
        }

        internal List<MonoBehaviour> Behaviours() => Tree().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

        internal void SyncTree()
        {
            foreach (var b in Behaviours()) b.Sync();
        }

        internal Component Add(Component c)
        {
            c.go = this;
            comps.Add(c);
            c.Attach();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return ToRect();
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types)
                    if (t != null && !t.IsAbstract && Get(t) is null) AddComponent(t);
            var c = Add((Component)Activator.CreateInstance(componentType, true));
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        // A RectTransform takes the plain Transform's place, keeping parent, children, pose and sibling index.
        internal RectTransform ToRect()
        {
            if (tr is RectTransform r) return r;
            r = new RectTransform { go = this, p = tr.p, kids = tr.kids, lp = tr.lp, lr = tr.lr, ls = tr.ls };
            foreach (var k in r.kids) k.p = r;
            var sib = tr.Siblings;
            sib[sib.IndexOf(tr)] = r;
            comps[comps.IndexOf(tr)] = r;
            tr.destroyed = true;
            tr = r;
            return r;
        }

        internal Component Get(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)Get(typeof(T));
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        /// <summary>
        /// In this stub every parent is searched, active or not. Unity's default overload returns
        /// components only from active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t is not null; t = t.p)
                if (t.go.Get(typeof(T)) is T c) return c;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool inactive)
        {
            list.AddRange(comps.OfType<T>());
            foreach (var k in tr.kids)
                if (inactive || k.go.self) k.go.Collect(list, inactive);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        // "A/B/C" matches an active object C whose parent is B and grandparent A; a leading "/" pins A to the roots.
        public static GameObject Find(string name)
        {
            var path = name.TrimStart('/').Split('/');
            foreach (var g in Engine.SceneObjects())
            {
                var t = g.tr;
                int i = path.Length - 1;
                for (; i >= 0 && t is not null && t.go.name == path[i]; i--) t = t.p;
                if (i < 0 && (!name.StartsWith("/") || t is null) && g.activeInHierarchy) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var b in comps.OfType<MonoBehaviour>().ToArray()) received |= Engine.Send(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
