// Stand-in for Unity's UnityEngine.Events: UnityEvent and UnityAction with runtime listeners, and the
// persistent calls a prefab sets (called first, as Unity does).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    // How a persistent call gets its argument: the event's own values (EventDefined), none, or one set in the prefab.
    internal enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Object,
        Int,
        Float,
        String,
        Bool
    }

    // One call set in a prefab: a method of the target (a GameObject or a component) and its argument.
    [Serializable]
    internal class PersistentCall
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public Object target;
        public string methodName;
        public PersistentListenerMode mode = PersistentListenerMode.Void;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;
        [NonSerialized] private MethodInfo _method;

        // The target's method of that name taking what the mode gives, eventTypes for EventDefined.
        public MethodInfo Find(Type[] eventTypes)
        {
            if (ReferenceEquals(target, null) || string.IsNullOrEmpty(methodName)) return null;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == methodName && !m.IsGenericMethodDefinition && Fits(m.GetParameters(), eventTypes)) return m;
            }
            return null;
        }

        private bool Fits(ParameterInfo[] ps, Type[] eventTypes)
        {
            switch (mode)
            {
                case PersistentListenerMode.Void: return ps.Length == 0;
                case PersistentListenerMode.Object: return ps.Length == 1 && typeof(Object).IsAssignableFrom(ps[0].ParameterType);
                case PersistentListenerMode.Int: return ps.Length == 1 && ps[0].ParameterType == typeof(int);
                case PersistentListenerMode.Float: return ps.Length == 1 && ps[0].ParameterType == typeof(float);
                case PersistentListenerMode.String: return ps.Length == 1 && ps[0].ParameterType == typeof(string);
                case PersistentListenerMode.Bool: return ps.Length == 1 && ps[0].ParameterType == typeof(bool);
            }
            if (ps.Length != eventTypes.Length) return false;
            for (int i = 0; i < ps.Length; i++)
                if (!ps[i].ParameterType.IsAssignableFrom(eventTypes[i])) return false;
            return true;
        }

        // A call whose target is gone, or has no such method, does nothing; the method's exception reaches the caller.
        public void Invoke(Type[] eventTypes, object[] eventArgs)
        {
            if (target == null) return;
            if (_method == null) _method = Find(eventTypes);
            if (_method == null) return;
            object[] args;
            switch (mode)
            {
                case PersistentListenerMode.Void: args = null; break;
                case PersistentListenerMode.Object: args = new object[] { objectArgument }; break;
                case PersistentListenerMode.Int: args = new object[] { intArgument }; break;
                case PersistentListenerMode.Float: args = new object[] { floatArgument }; break;
                case PersistentListenerMode.String: args = new object[] { stringArgument }; break;
                case PersistentListenerMode.Bool: args = new object[] { boolArgument }; break;
                default: args = eventArgs; break;
            }
            try
            {
                _method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> _listeners = new List<Delegate>();
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<Delegate> Listeners { get { return _listeners ?? (_listeners = new List<Delegate>()); } }

        protected void Add(Delegate d) { Listeners.Add(d); }
        /// <summary>
        /// Only the first matching listener is removed here, while Unity removes every runtime
        /// listener equal to the one given.
        /// </summary>
        protected void Remove(Delegate d) { Listeners.Remove(d); }
        protected Delegate[] Snapshot() { return Listeners.ToArray(); }

        // Invoke runs these before the runtime listeners.
        protected void InvokePersistent(params object[] args)
        {
            Type[] types = EventTypes();
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(types, args);
        }

        // The argument types of the event (UnityEvent<T0, ...>'s type arguments).
        internal Type[] EventTypes()
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.BaseType == typeof(UnityEventBase)) return t.GetGenericArguments();
            return Type.EmptyTypes;
        }

        public void RemoveAllListeners() { Listeners.Clear(); }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public int ListenerCount { get { return Listeners.Count; } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent();
            foreach (Delegate d in runtime) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent(arg0);
            foreach (Delegate d in runtime) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent(arg0, arg1);
            foreach (Delegate d in runtime) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent(arg0, arg1, arg2);
            foreach (Delegate d in runtime) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }
}
