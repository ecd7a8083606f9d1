// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes built by EngineHost.SceneBuilder).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData _data;

        internal Scene(SceneData data)
        {
            _data = data;
        }

        internal SceneData Data => _data;

        public int handle => _data?.handle ?? 0;

        public string name => _data?.name;

        public string path => _data?.path;

        public bool isLoaded => _data != null && _data.isLoaded && !_data.building;

        public bool IsValid() => _data != null && (_data.isLoaded || _data.isDontDestroyOnLoad);

        public bool Equals(Scene other) => _data == other._data;

        public override bool Equals(object other) => other is Scene s && Equals(s);

        public override int GetHashCode() => handle;

        public static bool operator ==(Scene lhs, Scene rhs) => lhs._data == rhs._data;

        public static bool operator !=(Scene lhs, Scene rhs) => lhs._data != rhs._data;
    }

    public static class SceneManager
    {
        static int s_loading;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(SceneRegistry.Active);

        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = scene.Data;
            if (data == null || !data.isLoaded || data.isDontDestroyOnLoad)
            {
                Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active");
                return false;
            }
            SceneData previous = SceneRegistry.Active;
            SceneRegistry.Active = data;
            if (previous != data)
            {
                activeSceneChanged?.Invoke(new Scene(previous), scene);
            }
            return true;
        }

        public static Scene GetSceneAt(int index) => new Scene(SceneRegistry.Loaded[index]);

        public static Scene GetSceneByName(string name) =>
            new Scene(SceneRegistry.Loaded.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase) || s.path == name));

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A null object, a non-root object or a scene with no data is ignored here without any
            // message, whereas Unity throws an ArgumentException in these cases.
            if (go == null || go.transform.parent != null || scene.Data == null)
            {
                return;
            }
            SceneRegistry.MoveToScene(go, scene.Data);
        }

        static string NameOf(int sceneBuildIndex)
        {
            IReadOnlyList<string> names = EngineHost.BuildScenes;
            return sceneBuildIndex >= 0 && sceneBuildIndex < names.Count ? names[sceneBuildIndex] : null;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            string name = NameOf(sceneBuildIndex);
            if (name == null)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings");
                return;
            }
            LoadScene(name, mode);
        }

        /// <summary>
        /// Outside a frame, and with no other load running, the scene is fully loaded before this
        /// call returns, whereas Unity always finishes LoadScene on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (PlayerLoop.InFrame || s_loading > 0)
            {
                PlayerLoop.AtEndOfFrame(() => Load(sceneName, mode));
            }
            else
            {
                Load(sceneName, mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new SceneOperation(() => Load(sceneName, mode), true);

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = scene.Data;
            if (data == null || !data.isLoaded || SceneRegistry.Loaded.Count <= 1)
            {
                Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported");
                return null;
            }
            return new SceneOperation(() => Unload(data), false);
        }

        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            s_loading++;
            try
            {
                LoadNow(sceneName, mode);
            }
            finally
            {
                s_loading--;
            }
        }

        static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in SceneRegistry.Loaded.ToArray())
                {
                    Unload(old);
                }
            }
            int buildIndex = -1;
            IReadOnlyList<string> names = EngineHost.BuildScenes;
            for (int i = 0; i < names.Count; i++)
            {
                if (string.Equals(names[i], sceneName, StringComparison.OrdinalIgnoreCase))
                {
                    buildIndex = i;
                }
            }
            // A scene is created here even for a name missing from the build list, with its build
            // index left at -1, whereas Unity logs an error for such a name and loads nothing.
            SceneData data = SceneRegistry.Create(sceneName, buildIndex);
            if (mode == LoadSceneMode.Single || SceneRegistry.Loaded.Count == 1)
            {
                SceneRegistry.Active = data;
                Time.s_levelLoadTime = Time.s_time;
            }
            data.building = true;
            SceneData previousTarget = SceneRegistry.s_building;
            SceneRegistry.s_building = data;
            try
            {
                if (EngineHost.SceneBuilder == null || !EngineHost.SceneBuilder(sceneName))
                {
                    Debug.LogWarning($"Scene '{sceneName}' is not known to the host; it loads empty.");
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                SceneRegistry.s_building = previousTarget;
                data.building = false;
            }
            foreach (GameObject root in data.roots.ToArray())
            {
                if (!root._destroyed && root.activeInHierarchy)
                {
                    LifeCycle.ActivationChanged(root, true);
                }
            }
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        internal static void Unload(SceneData data)
        {
            if (!data.isLoaded)
            {
                return;
            }
            List<GameObject> roots;
            while ((roots = data.roots.FindAll(root => !Object.IsDead(root))).Count > 0)
            {
                foreach (GameObject root in roots)
                {
                    LifeCycle.Destroy(root);
                }
            }
            SceneRegistry.Forget(data);
            sceneUnloaded?.Invoke(new Scene(data));
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        sealed class SceneOperation : AsyncOperation
        {
            readonly Action _work;
            readonly bool _waitsForActivation;
            readonly int _frame;

            internal SceneOperation(Action work, bool waitsForActivation)
            {
                _work = work;
                _waitsForActivation = waitsForActivation;
                _frame = Time.frameCount;
            }

            protected internal override void OnFrame()
            {
                if (Time.frameCount <= _frame)
                {
                    return;
                }
                progress = 0.9f;
                if (_waitsForActivation && !allowSceneActivation)
                {
                    return;
                }
                _work();
                Complete();
            }
        }
    }
}
