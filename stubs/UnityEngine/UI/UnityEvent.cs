// Stand-in for the Unity engine: UnityEvent and UnityAction (listeners really called; a throwing listener is logged).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
                _listeners.Add(listener);
        }

        protected void RemoveDelegate(Delegate listener)
        {
            _listeners.RemoveAll(d => d.Equals(listener));
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        protected void InvokeEach<TAction>(Action<TAction> call) where TAction : Delegate
        {
            foreach (var listener in _listeners.ToArray())
            {
                try
                {
                    call((TAction)listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
        public void Invoke() { InvokeEach<UnityAction>(a => a()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0) { InvokeEach<UnityAction<T0>>(a => a(arg0)); }
    }
}
