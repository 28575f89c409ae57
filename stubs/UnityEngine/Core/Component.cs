// Stand-in for Unity's Component, Behaviour, MonoBehaviour (lifecycle, coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go?.name; set { if (go is not null) go.name = value; } }
        /// <summary>
        /// This stub gives tag a setter only, whereas Unity's Component.tag can also be read and
        /// returns the GameObject's tag.
        /// </summary>
        public string tag { set => go.tag = value; }

        // Called once the component sits on its GameObject.
        internal virtual void Attach() { }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; (this as MonoBehaviour)?.Sync(); }
        }

        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal override void Attach() => Engine.behaviours.Add(this);

        // Brings the messages up to date with the object's state: Awake on first activation, then OnEnable/OnDisable.
        // Inside Engine.Build it only queues the behaviour for the build's end.
        internal void Sync(bool awakeOnly = false)
        {
            if (Engine.building) Engine.created.Add(this);
            if (destroyed || Engine.building || Engine.hold > 0) return;
            if (!awoken && go.activeInHierarchy && go.inScene) { awoken = true; Engine.Send(this, "Awake"); }
            if (awakeOnly || destroyed) return;
            bool active = go.activeInHierarchy && go.inScene;
            if (!active) StopAllCoroutines();
            bool want = active && on && awoken;
            if (want != live) { live = want; Engine.Send(this, want ? "OnEnable" : "OnDisable"); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, done = false };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Call { b = this, name = methodName, at = Engine.now + time, frame = Engine.frame });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this));
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A bare (internal) new Coroutine() counts as finished.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done = true;

        internal bool Ready => wait is Coroutine c ? c.done : Engine.now >= until - 1e-6;

        // Runs until the next yield; a nested IEnumerator runs inside, and its end resumes the parent at once.
        internal void Step()
        {
            frame = Engine.frame;
            while (!done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = e.Current;
                until = wait is WaitForSeconds w ? Engine.now + w.seconds : 0;
                return;
            }
        }
    }
}
