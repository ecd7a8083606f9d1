// Stand-in for the Unity engine: Awake/OnEnable/Start/OnDisable/OnDestroy sequencing and destruction.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        internal static void ComponentAdded(Component c)
        {
            (c as Canvas)?.UpdateRootRect();
            if (c is MonoBehaviour mb && c._gameObject.activeInHierarchy)
            {
                Wake(mb);
                if (mb._enabled && !mb._destroyed && mb._gameObject.activeInHierarchy)
                {
                    Enable(mb);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b._gameObject == null || !b._gameObject.activeInHierarchy || b._destroyed)
            {
                return;
            }
            if (mb._enabled)
            {
                if (!mb._awoken)
                {
                    Wake(mb);
                }
                if (!mb._live && mb._enabled)
                {
                    Enable(mb);
                }
            }
            else if (mb._live)
            {
                Disable(mb);
            }
        }

        /// <summary>The objects under <paramref name="go"/> (itself included) that follow its activeInHierarchy.</summary>
        static List<GameObject> Affected(GameObject go)
        {
            var result = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                result.Add(g);
                List<Transform> children = g._transform._children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    if (children[i]._gameObject._activeSelf)
                    {
                        stack.Push(children[i]._gameObject);
                    }
                }
            }
            return result;
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (GameObject g in Affected(go))
            {
                foreach (Component c in g.ComponentsSnapshot())
                {
                    if (!(c is MonoBehaviour mb) || c._destroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (!g.activeInHierarchy)
                        {
                            break;
                        }
                        if (!mb._awoken)
                        {
                            Wake(mb);
                        }
                        if (mb._enabled && !mb._live && !mb._destroyed && g.activeInHierarchy)
                        {
                            Enable(mb);
                        }
                    }
                    else
                    {
                        if (mb._live)
                        {
                            Disable(mb);
                        }
                        Coroutines.StopAll(mb);
                    }
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb._awoken = true;
            PlayerLoop.Register(mb);
            Messages.Call(mb, "Awake");
        }

        static void Enable(MonoBehaviour mb)
        {
            mb._live = true;
            if (!mb._started && !mb._startQueued)
            {
                mb._startQueued = true;
                PlayerLoop.QueueStart(mb);
            }
            Messages.Call(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            mb._live = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void RunStart(MonoBehaviour mb)
        {
            mb._startQueued = false;
            if (mb._started || !mb._live || mb._destroyed)
            {
                return;
            }
            mb._started = true;
            object result = Messages.Call(mb, "Start");
            if (result is IEnumerator routine && !mb._destroyed)
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsDead(obj))
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    so.OnDestroyNow();
                    break;
                default:
                    obj.OnDestroyNow();
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._live)
                {
                    Disable(mb);
                }
                if (mb._awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
                Forget(mb);
            }
            c._gameObject?.RemoveComponent(c);
            c.OnDestroyNow();
        }

        static void Forget(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            Invoker.Cancel(mb, null);
            PlayerLoop.Unregister(mb);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                all.Add(g);
                foreach (Transform child in g._transform._children)
                {
                    stack.Push(child._gameObject);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.ComponentsSnapshot())
                {
                    if (c is MonoBehaviour mb && mb._live)
                    {
                        Disable(mb);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.ComponentsSnapshot())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (mb._awoken)
                        {
                            Messages.Call(mb, "OnDestroy");
                        }
                        Forget(mb);
                    }
                }
            }
            Transform t = go._transform;
            if (t._parent != null)
            {
                t._parent._children.Remove(t);
                t._parent = null;
            }
            else
            {
                SceneRegistry.RemoveRoot(go);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.ComponentsSnapshot())
                {
                    c.OnDestroyNow();
                }
                g.OnDestroyNow();
            }
        }
    }
}
