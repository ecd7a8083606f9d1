// Stand-in for the Unity engine: MonoBehaviour.Invoke/InvokeRepeating timers.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Invoker
    {
        sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double time;
            internal float repeat;
            internal bool cancelled;
        }

        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            if (Messages.Find(owner.GetType(), method, 0) == null)
            {
                Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{method} couldn't be called.");
                return;
            }
            s_entries.Add(new Entry { owner = owner, method = method, time = Time.s_time + time, repeat = repeatRate });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            for (int i = s_entries.Count - 1; i >= 0; i--)
            {
                Entry e = s_entries[i];
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
                {
                    e.cancelled = true;
                    s_entries.RemoveAt(i);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_entries)
            {
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Tick()
        {
            if (s_entries.Count == 0)
            {
                return;
            }
            foreach (Entry e in s_entries.ToArray())
            {
                if (e.cancelled || e.time > Time.s_time + 1e-6)
                {
                    continue;
                }
                if (Object.IsDead(e.owner))
                {
                    s_entries.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_entries.Remove(e);
                }
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method, 0);
                if (m != null)
                {
                    Messages.Invoke(m, e.owner, null);
                }
            }
        }

        internal static void Reset() => s_entries.Clear();
    }
}
