// Stand-in for the Unity engine: AsyncOperation (work that completes on a later frame of the player loop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_pending = new List<AsyncOperation>();

        Action<AsyncOperation> _completed;
        bool _isDone;

        public AsyncOperation()
        {
            s_pending.Add(this);
        }

        public bool isDone => _isDone;

        public float progress { get; protected set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        /// <summary>Called once a frame (after Update) until the operation is done; subclasses do their work here and call Complete.</summary>
        protected internal virtual void OnFrame()
        {
        }

        /// <summary>Marks the operation done (progress 1) and raises completed.</summary>
        protected internal void Complete()
        {
            if (_isDone)
            {
                return;
            }
            _isDone = true;
            progress = 1f;
            s_pending.Remove(this);
            Action<AsyncOperation> handlers = _completed;
            _completed = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void TickAll()
        {
            if (s_pending.Count == 0)
            {
                return;
            }
            // Unity advances operations natively; here TickAll walks a copy, since Complete
            // removes from s_pending and a handler's new operation adds to it mid-pass. An OnFrame
            // that throws is logged and its operation completed, so its handlers still run.
            foreach (AsyncOperation op in s_pending.ToArray())
            {
                if (op._isDone)
                {
                    s_pending.Remove(op);
                    continue;
                }
                try
                {
                    op.OnFrame();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    op.Complete();
                }
            }
        }

        internal static void Reset() => s_pending.Clear();
    }
}
