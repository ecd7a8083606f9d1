// Stand-in for the Unity engine: Resources and AssetBundle, reading assets from folders on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Turns a file (or its absence) into an asset of the requested type.</summary>
    internal static class AssetReader
    {
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

        /// <summary>The file in <paramref name="folder"/> named <paramref name="name"/>, with or without extension (json first for data assets).</summary>
        internal static string FindFile(string folder, string name, Type type, bool recursive)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string exact = Path.Combine(folder, name);
            if (File.Exists(exact))
            {
                return exact;
            }
            string[] files = Directory.GetFiles(folder, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            string[] matches = files.Where(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).ToArray();
            if (matches.Length == 0)
            {
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return matches.FirstOrDefault(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
            }
            return matches.OrderBy(f => f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).First();
        }

        /// <summary>The asset for <paramref name="file"/> (null when missing) as <paramref name="type"/>; a placeholder for missing prefabs and art, null for missing data.</summary>
        internal static Object Read(string file, string name, Type type)
        {
            if (type == null || type == typeof(Object))
            {
                type = file != null ? typeof(TextAsset) : typeof(GameObject);
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return file == null ? null : new TextAsset(File.ReadAllBytes(file), name);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (file == null || type.IsAbstract)
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.Construct(type);
                so.name = name;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.Enable();
                return so;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholder(name);
                if (type == typeof(GameObject))
                {
                    return prefab;
                }
                Component c = prefab.GetComponent(type);
                if (c == null && !type.IsAbstract)
                {
                    c = prefab.AddComponent(type);
                }
                return c;
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Object art;
            try
            {
                art = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                art = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                art.InitCopy(name);
            }
            if (art is Texture2D tex && file != null && ImageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
            {
                tex.LoadImage(File.ReadAllBytes(file));
            }
            art.name = name;
            return art;
        }

        /// <summary>A blank prefab named <paramref name="name"/>, carrying the script of that name if there is one.</summary>
        static GameObject Placeholder(string name)
        {
            GameObject prefab = GameObject.CreateAsset(name);
            Type script = TypeFinder.Find(name, typeof(MonoBehaviour));
            if (script != null)
            {
                try
                {
                    prefab.AddComponent(script);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return prefab;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            var key = (path.ToLowerInvariant(), systemTypeInstance);
            if (s_cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            int slash = path.LastIndexOf('/');
            string name = slash < 0 ? path : path.Substring(slash + 1);
            string folder = slash < 0 ? Root : Path.Combine(Root, path.Substring(0, slash));
            string file = AssetReader.FindFile(folder, name, systemTypeInstance, false);
            Object asset = AssetReader.Read(file, name, systemTypeInstance);
            if (asset != null)
            {
                s_cache[key] = asset;
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, (path ?? string.Empty).Trim('/'));
            if (!Directory.Exists(folder))
            {
                return new Object[0];
            }
            string prefix = string.IsNullOrEmpty(path) ? string.Empty : path.Trim('/') + "/";
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .Select(f => Path.GetRelativePath(Root, Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f))).Replace('\\', '/'))
                .Distinct()
                .Select(p => Load(p, systemTypeInstance))
                .Where(o => o != null && systemTypeInstance.IsInstanceOfType(o))
                .ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(() => Load(path, type));

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in s_cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).ToArray())
            {
                s_cache.Remove(pair.Key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets() => new FrameOperation(null);

        internal static void Reset() => s_cache.Clear();
    }

    /// <summary>An operation that does its work and completes on the frame after it was made.</summary>
    internal class FrameOperation : AsyncOperation
    {
        readonly Action _work;
        readonly int _frame;

        internal FrameOperation(Action work)
        {
            _work = work;
            _frame = Time.frameCount;
        }

        protected internal override void OnFrame()
        {
            if (Time.frameCount > _frame)
            {
                _work?.Invoke();
                Complete();
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Func<Object> _load;
        readonly int _frame;
        Object _asset;

        internal ResourceRequest(Func<Object> load)
        {
            _load = load;
            _frame = Time.frameCount;
        }

        public Object asset
        {
            get
            {
                if (!isDone)
                {
                    _asset = _load();
                    Complete();
                }
                return _asset;
            }
        }

        protected internal override void OnFrame()
        {
            if (Time.frameCount > _frame)
            {
                _asset = _load();
                Complete();
            }
        }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

        readonly string _folder;
        readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();

        AssetBundle(string folder)
        {
            _folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
        }

        public bool isStreamedSceneAssetBundle => false;

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0, 0);

        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0);

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                Debug.LogError($"Unable to open archive file: {path}");
                return null;
            }
            string full = Path.GetFullPath(path);
            if (s_loaded.Any(b => b._folder == full))
            {
                Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle(full);
            s_loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(() => LoadFromFile(path));

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) => LoadFromFileAsync(path);

        /// <summary>The bytes hold the bundle folder's path (UTF-8): a bundle here is a folder.</summary>
        public static AssetBundle LoadFromMemory(byte[] binary) => LoadFromFile(System.Text.Encoding.UTF8.GetString(binary));

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) => LoadFromMemory(binary);

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest(() => LoadFromMemory(binary));

        public static AssetBundle[] GetAllLoadedAssetBundles() => s_loaded.ToArray();

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_loaded.ToArray())
            {
                b.Unload(unloadAllObjects);
            }
        }

        static string LastSegment(string name)
        {
            name = name.Replace('\\', '/');
            int slash = name.LastIndexOf('/');
            return slash < 0 ? name : name.Substring(slash + 1);
        }

        public bool Contains(string name) => !string.IsNullOrEmpty(name) && AssetReader.FindFile(_folder, LastSegment(name), typeof(Object), true) != null;

        public string[] GetAllAssetNames() =>
            Directory.GetFiles(_folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .Select(f => Path.GetRelativePath(_folder, f).Replace('\\', '/').ToLowerInvariant())
                .ToArray();

        public string[] GetAllScenePaths() => new string[0];

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            if (_destroyed || string.IsNullOrEmpty(name))
            {
                return null;
            }
            string segment = LastSegment(name);
            var key = (segment.ToLowerInvariant(), type);
            if (_assets.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            string file = AssetReader.FindFile(_folder, segment, type, true);
            Object asset = AssetReader.Read(file, file != null ? Path.GetFileNameWithoutExtension(file) : Path.GetFileNameWithoutExtension(segment), type);
            if (asset != null)
            {
                _assets[key] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));

        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));

        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(() => new[] { LoadAsset(name, type) });

        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));

        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();

        public Object[] LoadAllAssets(Type type) =>
            GetAllAssetNames().Select(n => LoadAsset(n, type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();

        public AssetBundleRequest LoadAllAssetsAsync() => LoadAllAssetsAsync(typeof(Object));

        public AssetBundleRequest LoadAllAssetsAsync<T>() => LoadAllAssetsAsync(typeof(T));

        public AssetBundleRequest LoadAllAssetsAsync(Type type) => new AssetBundleRequest(() => LoadAllAssets(type));

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in _assets.Values)
                {
                    if (!(asset is GameObject go) || go.IsAssetHierarchy)
                    {
                        LifeCycle.Destroy(asset);
                    }
                }
            }
            _assets.Clear();
            s_loaded.Remove(this);
            _destroyed = true;
        }

        internal static void Reset() => s_loaded.Clear();
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly Func<AssetBundle> _load;
        readonly int _frame;
        AssetBundle _bundle;

        internal AssetBundleCreateRequest(Func<AssetBundle> load)
        {
            _load = load;
            _frame = Time.frameCount;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone)
                {
                    _bundle = _load();
                    Complete();
                }
                return _bundle;
            }
        }

        protected internal override void OnFrame()
        {
            if (Time.frameCount > _frame)
            {
                _bundle = _load();
                Complete();
            }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Func<Object[]> _load;
        readonly int _frame;
        Object[] _assets;

        internal AssetBundleRequest(Func<Object[]> load)
        {
            _load = load;
            _frame = Time.frameCount;
        }

        public Object asset => allAssets.FirstOrDefault();

        public Object[] allAssets
        {
            get
            {
                if (!isDone)
                {
                    _assets = _load();
                    Complete();
                }
                return _assets ?? new Object[0];
            }
        }

        protected internal override void OnFrame()
        {
            if (Time.frameCount > _frame)
            {
                _assets = _load();
                Complete();
            }
        }
    }

    /// <summary>Nothing is ever cached here (bundles are folders read in place), so there is nothing to clean.</summary>
    public static class Caching
    {
        public static bool ready => true;

        public static bool ClearCache() => true;

        public static bool CleanCache() => true;
    }
}
