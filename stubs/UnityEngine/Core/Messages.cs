// Stand-in for Unity's script messages: finds Awake, Update, SendMessage targets and the like by reflection (private ones too).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Looks up message methods by name and parameter count, walking from the object's type up to
    /// MonoBehaviour and caching each result under a lock, misses included; Call, CallOn, Has and
    /// Send build on that lookup, and Invoke logs an exception thrown inside the method and returns
    /// null.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method of that name taking argCount parameters, or null.
        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out found)) return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length != argCount) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            lock (_cache)
            {
                _cache[key] = found;
            }
            return found;
        }

        public static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null) return;
            object result = Invoke(target, m, null);
            if (name == "Start" && result is System.Collections.IEnumerator)
                target.StartCoroutine((System.Collections.IEnumerator)result);
        }

        public static void CallOn(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m != null) m.Invoke(target, null);
        }

        public static bool Has(MonoBehaviour target, string name) { return Find(target.GetType(), name, 0) != null; }

        public static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // What SendMessage(name) passes: no value, so only methods without a parameter receive it (as in Unity,
        // which refuses to call one that requires a parameter).
        public static readonly object NoValue = new object();

        // SendMessage: every MonoBehaviour of an active object with a method of that name.
        public static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go._components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb._destroyed) continue;
                MethodInfo m = value == NoValue ? null : Find(mb.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(mb, m, new[] { value });
                    received = true;
                    continue;
                }
                m = Find(mb.GetType(), name, 0);
                if (m != null)
                {
                    Invoke(mb, m, null);
                    received = true;
                }
            }
            return received;
        }
    }
}
