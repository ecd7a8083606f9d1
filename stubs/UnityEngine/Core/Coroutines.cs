// Stand-in for the Unity engine: the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        enum Phase
        {
            Update,
            FixedUpdate,
            EndOfFrame
        }

        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (Object.IsDead(owner) || owner._gameObject == null || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{(owner == null ? "null" : owner.name)}' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _routine = routine };
            c._stack.Push(routine);
            s_running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c._wait = null;
            while (!c._done)
            {
                if (Object.IsDead(c._owner))
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c._owner);
                    Finish(c);
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator nested:
                        c._stack.Push(nested);
                        continue;
                    case Coroutine other when other._done:
                        continue;
                    case WaitForSeconds ws:
                        c._resumeAt = Time.timeAsDouble + ws.m_Seconds;
                        break;
                }
                c._wait = y ?? (object)Missing;
                c._waitFrame = Time.frameCount;
                return;
            }
        }

        static readonly object Missing = new object();

        static void Finish(Coroutine c)
        {
            if (c._done)
            {
                return;
            }
            c._done = true;
            c._stack.Clear();
            s_running.Remove(c);
            foreach (Coroutine waiter in s_running.ToArray())
            {
                if (waiter._wait == c && !waiter._done)
                {
                    Advance(waiter);
                }
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c._wait;
            switch (w)
            {
                case WaitForFixedUpdate _:
                    return phase == Phase.FixedUpdate;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForSeconds _:
                    return phase == Phase.Update && Time.s_time + 1e-6 >= c._resumeAt;
                case Coroutine other:
                    return other._done;
                case AsyncOperation op:
                    return phase == Phase.Update && op.isDone;
                default:
                    return phase == Phase.Update && Time.frameCount > c._waitFrame;
            }
        }

        static void Run(Phase phase)
        {
            if (s_running.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c._done || c._wait == null)
                {
                    continue;
                }
                if (Object.IsDead(c._owner) || !c._owner._gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c, phase))
                {
                    Advance(c);
                }
            }
        }

        internal static void AfterUpdate() => Run(Phase.Update);

        internal static void AfterFixedUpdate() => Run(Phase.FixedUpdate);

        internal static void EndOfFrame() => Run(Phase.EndOfFrame);

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c._owner == owner && c._routine == routine)
                {
                    Finish(c);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine._owner == owner)
            {
                Finish(routine);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c._owner == owner && c._methodName == methodName)
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_running.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c._owner, owner))
                {
                    Finish(c);
                }
            }
        }

        internal static void Reset() => s_running.Clear();
    }
}
