// Stand-in for Unity's UnityEvent: runtime listeners plus the persistent calls the editor would serialize.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent : ICopyable
    {
        readonly List<(Object target, string method)> persistent = new List<(Object, string)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void AddPersistentCall(Object target, string methodName) { persistent.Add((target, methodName)); }

        public void Invoke()
        {
            foreach (var (target, name) in persistent.ToArray())
            {
                if (target == null) continue;
                MethodInfo m = null;
                for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // Here a persistent call that names no parameterless method throws; Unity leaves
                // such a call out of the invocation list.
                if (m == null) throw new MissingMethodException(target.GetType().Name, name);
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (var call in listeners.ToArray()) call();
        }

        object ICopyable.CopyWith(Func<Object, Object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (target, name) in persistent) copy.persistent.Add((remap(target), name));
            return copy;
        }
    }
}
