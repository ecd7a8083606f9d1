// Stand-in for the Unity engine: the loaded scenes and their root objects (internal bookkeeping).
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal string path;
        internal int buildIndex = -1;
        internal bool isLoaded;
        internal bool isDontDestroyOnLoad;
        internal bool building;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    internal static class SceneRegistry
    {
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static SceneData s_active;
        static SceneData s_dontDestroy;
        static int s_nextHandle;
        internal static SceneData s_building;

        internal static IReadOnlyList<SceneData> Loaded
        {
            get
            {
                EnsureActive();
                return s_loaded;
            }
        }

        internal static SceneData Active
        {
            get
            {
                EnsureActive();
                return s_active;
            }
            set => s_active = value;
        }

        internal static SceneData TargetScene => s_building ?? Active;

        static void EnsureActive()
        {
            if (s_active == null)
            {
                s_active = Create("Untitled", -1);
            }
        }

        internal static SceneData Create(string name, int buildIndex)
        {
            // Every path is always Assets/Scenes/ plus the name plus .unity, whatever folder the
            // scene asset would have in a Unity project.
            var scene = new SceneData { handle = ++s_nextHandle, name = name, path = "Assets/Scenes/" + name + ".unity", buildIndex = buildIndex, isLoaded = true };
            s_loaded.Add(scene);
            return scene;
        }

        internal static void Forget(SceneData scene)
        {
            scene.isLoaded = false;
            s_loaded.Remove(scene);
            if (s_active == scene)
            {
                s_active = s_loaded.Count > 0 ? s_loaded[0] : null;
            }
        }

        internal static SceneData DontDestroy
        {
            get
            {
                if (s_dontDestroy == null)
                {
                    s_dontDestroy = new SceneData { handle = ++s_nextHandle, name = "DontDestroyOnLoad", path = string.Empty, isLoaded = true, isDontDestroyOnLoad = true };
                }
                return s_dontDestroy;
            }
        }

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go._scene = scene;
            scene.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go._scene?.roots.Remove(go);
            go._scene = null;
        }

        internal static int RootIndex(GameObject go) => go._scene != null ? go._scene.roots.IndexOf(go) : 0;

        internal static void SetRootIndex(GameObject go, int index)
        {
            List<GameObject> list = go._scene?.roots;
            if (list == null)
            {
                return;
            }
            list.Remove(go);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), go);
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root._scene == null || root._scene == s_dontDestroy)
            {
                return;
            }
            RemoveRoot(root);
            AddRoot(root, DontDestroy);
        }

        internal static void MoveToScene(GameObject root, SceneData scene)
        {
            RemoveRoot(root);
            AddRoot(root, scene);
        }

        internal static List<GameObject> AllRootGameObjects()
        {
            var result = new List<GameObject>();
            foreach (SceneData scene in Loaded)
            {
                result.AddRange(scene.roots);
            }
            if (s_dontDestroy != null)
            {
                result.AddRange(s_dontDestroy.roots);
            }
            return result;
        }

        internal static List<GameObject> AllSceneGameObjects()
        {
            var result = new List<GameObject>();
            var stack = new Stack<Transform>();
            List<GameObject> roots = AllRootGameObjects();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                result.Add(t._gameObject);
                for (int i = t._children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t._children[i]);
                }
            }
            return result;
        }

        internal static void Reset()
        {
            s_loaded.Clear();
            s_active = null;
            s_dontDestroy = null;
            s_building = null;
        }
    }
}
