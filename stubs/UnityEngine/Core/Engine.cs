// Stand-in for Unity's player loop, Time and SceneManager: the control surface that the host and tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<string> log = new List<string>();
        public static bool quit;

        internal sealed class Call { public MonoBehaviour b; public string name; public double at; public int frame; }

        internal static double now;
        internal static int frame, fixedSteps, hold;
        internal static bool inFixed, building;
        internal static readonly List<Transform> roots = new List<Transform>(), prefabRoots = new List<Transform>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> created = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<(Object o, double at)> destroys = new List<(Object, double)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string scene = "", pending;
        internal static readonly string[] layers = new string[32];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static bool mouse, nextMouse;
        internal static Vector3 mousePosition;
        static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

        public static void Reset()
        {
            foreach (var t in roots.Concat(prefabRoots).ToArray()) Kill(t.go);
            roots.Clear(); prefabRoots.Clear(); prefabs.Clear(); behaviours.Clear(); created.Clear();
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); axes.Clear(); keys.Clear(); nextKeys.Clear();
            Physics.colliders.Clear(); Physics.bodies.Clear(); Physics.contacts.Clear(); Resources.cache.Clear();
            Social.Clear(); Networking.Match.NetworkMatch.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.buttonFrames.Clear();
            Store.paying = false;
            Array.Clear(layers);
            PlayerPrefs.DeleteAll();
            log.Clear();
            mouse = nextMouse = quit = inFixed = building = false;
            mousePosition = Vector3.zero;
            pending = null;
            scene = "";
            now = 0;
            frame = fixedSteps = hold = 0;
        }

        public static void SetLayers(params string[] names)
        {
            Array.Clear(layers);
            Array.Copy(names, layers, Math.Min(names.Length, 32));
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Build(Action build)
        {
            if (building) { build(); return; }
            building = true;
            try { build(); }
            finally { building = false; }
            var list = created.Distinct().ToList();
            created.Clear();
            foreach (var b in list) b.Sync(true);
            foreach (var b in list) b.Sync();
        }

        public static GameObject MakePrefab(GameObject root)
        {
            root.tr.Siblings.Remove(root.tr);
            root.tr.p = null;
            root.isPrefab = true;
            prefabRoots.Add(root.tr);
            prefabs[root.name] = root;
            foreach (var b in root.Behaviours()) { b.live = false; b.StopAllCoroutines(); }
            return root;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Step();
        }

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void PressMouse(Vector3 screenPosition) { nextMouse = true; mousePosition = screenPosition; }

        public static void Step()
        {
            frame++;
            // Time advances by exactly one sixtieth of a second per frame here, so frame 120 is
            // always at 2 seconds; in Unity a frame lasts as long as it really takes.
            now = frame / 60.0;
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            mouse = nextMouse;
            nextMouse = false;
            while ((fixedSteps + 1) * 0.02 <= now + 1e-9)
            {
                fixedSteps++;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics.Simulate();
                inFixed = false;
            }
            StartAll();
            Broadcast("Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.frame < frame && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.ToArray())
                if (i.frame < frame && i.at <= now + 1e-6 && invokes.Remove(i)) Send(i.b, i.name);
            Broadcast("LateUpdate");
            for (int i = 0; i < destroys.Count; i++)
                if (destroys[i].at <= now + 1e-6) { var o = destroys[i].o; destroys.RemoveAt(i--); Kill(o); }
            // Unity loads a scene at the start of the next frame and runs its Starts before that frame's Update; so Start them now.
            if (pending != null) { Load(); StartAll(); }
            keys.Clear();
            mouse = false;
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void StartAll()
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started) Send(b, message);
        }

        // Unity's message rule: by name on the most derived class first, private and base-declared ones included.
        internal static bool Send(MonoBehaviour b, string message, object arg = null)
        {
            if (b.destroyed) return false;
            var type = b.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; t != null && m.Item1 == null; t = t.BaseType)
                    m.Item1 = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1);
                m.Item2 = m.Item1?.GetParameters().Length ?? 0;
                methods[(type, message)] = m;
            }
            if (m.Item1 == null) return false;
            try { m.Item1.Invoke(b, m.Item2 == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void ChildrenChanged(Transform t)
        {
            if (t is null || t.destroyed) return;
            foreach (var b in t.go.comps.OfType<MonoBehaviour>().ToArray())
                if (b.live) Send(b, "OnTransformChildrenChanged");
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var g in r.go.Tree()) yield return g;
        }

        internal static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var bs = g.Behaviours();
                foreach (var b in bs) if (b.live) { b.live = false; Send(b, "OnDisable"); }
                foreach (var b in bs) if (b.awoken) Send(b, "OnDestroy");
                var parent = g.tr.p;
                g.tr.Siblings.Remove(g.tr);
                foreach (var x in g.Tree())
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) Gone(c);
                }
                ChildrenChanged(parent);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.go.comps.Remove(c);
                Gone(c);
            }
            else o.destroyed = true;
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) { b.live = false; b.StopAllCoroutines(); b.CancelInvoke(); }
        }

        static void Load()
        {
            var name = pending;
            pending = null;
            foreach (var r in roots.ToArray()) if (!r.go.keep) Kill(r.go);
            scene = name;
            if (scenes.TryGetValue(name, out var build)) Build(build);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// Outside FixedUpdate this is always 1/60 in this stub, whereas Unity reports the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : 1f / 60;
        /// <summary>
        /// This value is fixed at 0.02 and cannot be set in this stub, unlike Unity, where
        /// Time.fixedDeltaTime is writable.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount => Engine.frame;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.roots.Select(t => t.go).Where(g => !g.keep).ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
