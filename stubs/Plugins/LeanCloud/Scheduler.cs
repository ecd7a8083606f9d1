// Stands in for LeanCloud's Scheduler: UnityThread runs scheduled actions on the main thread, one batch each frame (pumped by AVRealtimeBehavior).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LeanCloud
{
    public static class Scheduler
    {
        public static readonly MainThreadQueue UnityThread = new MainThreadQueue();

        public sealed class MainThreadQueue
        {
            private readonly Queue<Action> _actions = new Queue<Action>();

            internal MainThreadQueue()
            {
            }

            public void ScheduleUpdate(Action action)
            {
                lock (_actions)
                {
                    _actions.Enqueue(action);
                }
            }

            internal void RunPending()
            {
                Action[] batch;
                lock (_actions)
                {
                    if (_actions.Count == 0)
                    {
                        return;
                    }
                    batch = _actions.ToArray();
                    _actions.Clear();
                }
                foreach (Action action in batch)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
