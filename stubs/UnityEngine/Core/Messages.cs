// Stand-in for the Unity engine: finding and calling script messages (Awake, Update, SendMessage...) by reflection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The method <paramref name="name"/> of the type or a base type taking <paramref name="argCount"/> parameters (-1: 0 or 1).</summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            return s_cache.GetOrAdd((type, name, argCount), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo best = null;
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != key.Item2 || m.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        int n = m.GetParameters().Length;
                        if (n == key.Item3 || (key.Item3 == -1 && n <= 1))
                        {
                            if (best == null || n < best.GetParameters().Length)
                            {
                                best = m;
                            }
                        }
                    }
                    if (best != null)
                    {
                        return best;
                    }
                }
                return null;
            });
        }

        internal static bool Has(Object target, string name) => Find(target.GetType(), name, 0) != null;

        /// <summary>Calls a parameterless message if the object has it; logs an exception it throws.</summary>
        internal static object Call(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Invoke(m, target, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return Invoke(m, target, args) as IEnumerator;
        }

        /// <summary>SendMessage to every MonoBehaviour on the object; true if one had the method.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.ComponentsSnapshot())
            {
                if (!(c is MonoBehaviour) || c._destroyed)
                {
                    continue;
                }
                MethodInfo m = Find(c.GetType(), name, -1);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    args = new[] { value };
                }
                object result = Invoke(m, c, args);
                if (result is IEnumerator routine)
                {
                    ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
            return received;
        }

        internal static void SendQuiet(GameObject go, string name)
        {
            if (go != null && go.activeInHierarchy)
            {
                foreach (Component c in go.ComponentsSnapshot())
                {
                    if (c is MonoBehaviour mb && mb._awoken && !c._destroyed)
                    {
                        Call(mb, name);
                    }
                }
            }
        }
    }
}
