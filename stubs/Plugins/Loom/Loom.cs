// Stands in for the Loom threading helper (namespace LM): worker threads, and a queue of actions that the frame loop runs on the main thread.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace LM
{
    public static class Loom
    {
        private static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();
        private static LoomRunner _runner;
        private static Thread _mainThread;

        /// <summary>
        /// Runs the action on the main thread: at once when called there, otherwise on the next
        /// frame, waiting for it first when waitForExecution is true. In safe mode an exception is
        /// logged instead of thrown.
        /// </summary>
        public static void DispatchToMainThread(Action dispatchCall, bool waitForExecution = false, bool safeMode = true)
        {
            EnsureRunner();
            if (Thread.CurrentThread == _mainThread)
            {
                Run(dispatchCall, safeMode);
                return;
            }
            if (!waitForExecution)
            {
                Queue.Enqueue(() => Run(dispatchCall, safeMode));
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Queue.Enqueue(() =>
                {
                    try
                    {
                        Run(dispatchCall, safeMode);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        /// <summary>
        /// Starts a background thread; in safe mode an exception on it is logged instead of ending
        /// the process.
        /// </summary>
        public static Thread StartSingleThread(ThreadStart targetMethod, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal,
            bool safeMode = true)
        {
            return Start(() => targetMethod(), priority, safeMode);
        }

        public static Thread StartSingleThread(ParameterizedThreadStart targetMethod, object argument,
            System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal, bool safeMode = true)
        {
            return Start(() => targetMethod(argument), priority, safeMode);
        }

        private static Thread Start(Action work, System.Threading.ThreadPriority priority, bool safeMode)
        {
            EnsureRunner();
            var thread = new Thread(() => Run(work, safeMode));
            thread.IsBackground = true;
            thread.Priority = priority;
            thread.Start();
            return thread;
        }

        private static void Run(Action action, bool safeMode)
        {
            if (!safeMode)
            {
                action();
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// The hidden runner is made by the first call, or the first after the engine dropped it;
        /// that call's thread is taken for the main thread until the runner sees the frames.
        /// </summary>
        private static void EnsureRunner()
        {
            if (_runner != null)
            {
                return;
            }
            _mainThread = Thread.CurrentThread;
            var go = new GameObject("[Loom]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<LoomRunner>();
        }

        /// <summary>
        /// Called each frame by the runner on the thread that plays the frames.
        /// </summary>
        internal static void RunQueued()
        {
            _mainThread = Thread.CurrentThread;
            var count = Queue.Count;
            Action action;
            while (count-- > 0 && Queue.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
