// Stand-in for the Unity engine: UnityEngine.GameObject (components, active state, tags, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal SceneData _scene;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            base.SetObjectName(name);
            _isAsset = asset;
            _transform = (Transform)CreateComponent(typeof(Transform));
            _components.Add(_transform);
            if (!asset)
            {
                SceneRegistry.AddRoot(this, SceneRegistry.TargetScene);
            }
        }

        internal static GameObject CreateAsset(string name) => new GameObject(name, true);

        public GameObject gameObject => this;

        public Transform transform => _transform;

        /// <summary>
        /// Any int is stored as given in this stub, unlike Unity, which accepts only layers 0 to 31
        /// and reports an error for others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public string tag
        {
            get => _tag;
            // Null or empty becomes Untagged and any other string is stored as given, unlike
            // Unity, which throws for a tag that is not defined in the project's tag list.
            set => _tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform._parent;
                if (parent != null)
                {
                    return parent._gameObject.activeInHierarchy;
                }
                return !_isAsset && _scene != null && !_scene.building;
            }
        }

        internal bool ActiveLocally => _activeSelf && (_transform._parent == null || _transform._parent._gameObject.ActiveLocally);

        internal GameObject RootObject => _transform.root._gameObject;

        internal bool IsAssetHierarchy => RootObject._isAsset;

        public Scene scene => new Scene(RootObject._scene);

        public void SetActive(bool value)
        {
            if (_destroyed || _activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                LifeCycle.ActivationChanged(this, after);
            }
        }

        public bool CompareTag(string tag) => _tag == tag;

        #region Components

        internal Component[] ComponentsSnapshot() => _components.ToArray();

        internal Component CreateComponent(Type type)
        {
            GameObject previous = Component.s_constructingFor;
            Component.s_constructingFor = this;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c._gameObject = this;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                Component.s_constructingFor = previous;
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent asking for invalid type '{componentType}'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(_transform))
                {
                    return _transform;
                }
                return SwapTransform(componentType);
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                foreach (Component existing in _components)
                {
                    if (existing.GetType() == componentType)
                    {
                        Debug.LogWarning($"Can't add component '{componentType.Name}' to {name} because it already has one.");
                        return null;
                    }
                }
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = CreateComponent(componentType);
            _components.Add(c);
            LifeCycle.ComponentAdded(c);
            return c;
        }

        /// <summary>Replaces the Transform (component 0) by one of another Transform type (RectTransform), keeping place and children.</summary>
        internal Transform SwapTransform(Type transformType)
        {
            Transform old = _transform;
            Transform t = (Transform)CreateComponent(transformType);
            t.CopyPlacementFrom(old);
            Transform parent = old._parent;
            if (parent != null)
            {
                int index = parent._children.IndexOf(old);
                parent._children[index] = t;
            }
            t._parent = parent;
            t._children.AddRange(old._children);
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            old._children.Clear();
            old._parent = null;
            old._destroyed = true;
            _components[0] = t;
            _transform = t;
            return t;
        }

        internal void RemoveComponent(Component c) => _components.Remove(c);

        /// <summary>
        /// A type T that is neither a Component nor an interface finds nothing here and gives
        /// default, unlike Unity, which throws an ArgumentException.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(_components.Where(c => !c._destroyed).OfType<T>());
        }

        public Component[] GetComponents(Type type) => _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();

        IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !ActiveLocally)
            {
                yield break;
            }
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                List<Transform> children = go._transform._children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    GameObject child = children[i]._gameObject;
                    if (includeInactive || child._activeSelf)
                    {
                        stack.Push(child);
                    }
                }
            }
        }

        IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t._gameObject.ActiveLocally)
                {
                    yield return t._gameObject;
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                T c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (GameObject go in SelfAndAncestors(includeInactive))
            {
                T c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public Component GetComponentInParent(Type type)
        {
            foreach (GameObject go in SelfAndAncestors(false))
            {
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in SceneRegistry.AllRootGameObjects())
                {
                    if (root.name != first || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    if (slash < 0)
                    {
                        return root;
                    }
                    Transform found = root.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                if (name.StartsWith("/"))
                {
                    return null;
                }
                foreach (GameObject go in SceneRegistry.AllSceneGameObjects())
                {
                    if (go.activeInHierarchy && go.name == path.Substring(0, slash < 0 ? path.Length : slash))
                    {
                        Transform found = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in SceneRegistry.AllSceneGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        #endregion
    }
}
