// Stand-in for the Unity engine: the player loop (one frame: Start, FixedUpdate, Update, coroutines, the Starts of behaviours made meanwhile, LateUpdate, those again, end of frame, destroys).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<int> s_orders = new List<int>();
        static readonly Dictionary<Type, int> s_orderOfType = new Dictionary<Type, int>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly List<(Object obj, double time)> s_destroyQueue = new List<(Object, double)>();
        static readonly List<Action> s_endOfFrameActions = new List<Action>();
        static long s_seq;
        internal static bool InFrame;

        static int OrderOf(Type type)
        {
            if (!s_orderOfType.TryGetValue(type, out int order))
            {
                var attr = type.GetCustomAttribute<DefaultExecutionOrder>(true);
                order = attr != null ? attr.order : 0;
                s_orderOfType[type] = order;
            }
            return order;
        }

        internal static void Register(MonoBehaviour mb)
        {
            int order = OrderOf(mb.GetType());
            mb._seq = ++s_seq;
            int index = s_orders.Count;
            while (index > 0 && s_orders[index - 1] > order)
            {
                index--;
            }
            s_behaviours.Insert(index, mb);
            s_orders.Insert(index, order);
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            int index = s_behaviours.IndexOf(mb);
            if (index >= 0)
            {
                s_behaviours.RemoveAt(index);
                s_orders.RemoveAt(index);
            }
        }

        internal static void QueueStart(MonoBehaviour mb) => s_startQueue.Add(mb);

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add((obj, delay > 0f ? Time.s_time + delay : double.MinValue));
        }

        /// <summary>Runs <paramref name="action"/> at the end of the current frame (or of the next one outside a frame).</summary>
        internal static void AtEndOfFrame(Action action) => s_endOfFrameActions.Add(action);

        internal static void DestroyNow(Object obj) => LifeCycle.Destroy(obj);

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && s_startQueue.Count > 0; guard++)
            {
                MonoBehaviour[] batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                Array.Sort(batch, (a, b) =>
                {
                    int c = OrderOf(a.GetType()).CompareTo(OrderOf(b.GetType()));
                    return c != 0 ? c : a._seq.CompareTo(b._seq);
                });
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb._live && !mb._destroyed)
                    {
                        LifeCycle.RunStart(mb);
                    }
                    else
                    {
                        mb._startQueued = false;
                    }
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb._live && mb._started && !mb._destroyed && Messages.Find(mb.GetType(), message, 0) != null)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb._destroyed || !mb._awoken)
                {
                    continue;
                }
                MethodInfo m = Messages.Find(mb.GetType(), message, -1);
                if (m != null)
                {
                    Messages.Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
        }

        /// <summary>
        /// One frame here sends only FixedUpdate, Update and LateUpdate to behaviours, while
        /// Unity's frame also renders and sends messages such as OnGUI, which this loop never
        /// calls.
        /// </summary>
        internal static void Step()
        {
            InFrame = true;
            try
            {
                Time.BeginFrame();
                RunStarts();
                while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
                {
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixedTimeStep = true;
                    try
                    {
                        Broadcast("FixedUpdate");
                        Coroutines.AfterFixedUpdate();
                    }
                    finally
                    {
                        Time.s_inFixedTimeStep = false;
                    }
                    if (Time.fixedDeltaTime <= 0f)
                    {
                        break;
                    }
                }
                RunStarts();
                Broadcast("Update");
                Invoker.Tick();
                Coroutines.AfterUpdate();
                AsyncOperation.TickAll();
                RunStarts();
                Broadcast("LateUpdate");
                RunStarts();
                Coroutines.EndOfFrame();
                ProcessDestroys();
                if (s_endOfFrameActions.Count > 0)
                {
                    Action[] actions = s_endOfFrameActions.ToArray();
                    s_endOfFrameActions.Clear();
                    foreach (Action a in actions)
                    {
                        try
                        {
                            a();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            finally
            {
                InFrame = false;
            }
        }

        static void ProcessDestroys()
        {
            if (s_destroyQueue.Count == 0)
            {
                return;
            }
            var due = new List<Object>();
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                if (s_destroyQueue[i].time <= Time.s_time + 1e-6)
                {
                    due.Add(s_destroyQueue[i].obj);
                    s_destroyQueue.RemoveAt(i--);
                }
            }
            foreach (Object obj in due)
            {
                LifeCycle.Destroy(obj);
            }
        }

        internal static void Reset()
        {
            s_behaviours.Clear();
            s_orders.Clear();
            s_startQueue.Clear();
            s_destroyQueue.Clear();
            s_endOfFrameActions.Clear();
        }
    }
}
