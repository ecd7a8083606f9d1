// Stand-in for the Unity engine: UnityEvent and UnityAction (listeners really called; a throwing listener is logged).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener saved with the object: a method of m_Target, called by name.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName });
        }

        /// <summary>Calls the saved listeners, before the ones added at run time: a public method taking the event's arguments, or none.</summary>
        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null)
                    continue;
                Type type = call.m_Target.GetType();
                // This matches on name and parameter count only, ignoring parameter types, then
                // falls back to a parameterless method, whereas Unity matches a saved call by its
                // recorded argument types and mode.
                MethodInfo method = Array.Find(type.GetMethods(), m => m.Name == call.m_MethodName && m.GetParameters().Length == args.Length);
                object[] callArgs = args;
                if (method == null)
                {
                    method = type.GetMethod(call.m_MethodName, Type.EmptyTypes);
                    callArgs = null;
                }
                try
                {
                    if (method == null)
                        throw new MissingMethodException(type.Name, call.m_MethodName);
                    method.Invoke(call.m_Target, callArgs);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }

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
                // A listener's exception is logged and the rest still run, whereas in Unity an
                // exception from a listener leaves Invoke and the later listeners are not called.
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
        public void Invoke() { InvokePersistent(); InvokeEach<UnityAction>(a => a()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); InvokeEach<UnityAction<T0>>(a => a(arg0)); }
    }
}
