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

        /// <summary>The asset for <paramref name="file"/> (null when missing) as <paramref name="type"/>; a prefab built from its JSON view file (other prefabs it names coming from <paramref name="loadPrefab"/>), a placeholder for missing prefabs and art, null for missing data.</summary>
        internal static Object Read(string file, string name, Type type, Func<string, Object> loadPrefab = null)
        {
            // With no type or plain Object, any found file becomes a TextAsset and a missing one
            // becomes a placeholder prefab. Unity instead returns the asset's own type, such as a
            // Texture2D for an image, and null when nothing is found.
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
                GameObject prefab = file != null && file.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && loadPrefab != null
                    ? PrefabReader.Read(file, name, loadPrefab) : Placeholder(name);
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
            // Missing art still yields a blank instance of the requested type, unlike Unity's
            // loaders, which return null for an absent asset.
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

        /// <summary>
        /// For GameObject or Component types, a missing path still returns a placeholder object,
        /// while Unity's Resources.Load returns null.
        /// </summary>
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
            Object asset = AssetReader.Read(file, name, systemTypeInstance, n => Load(n, typeof(GameObject)));
            if (asset != null)
            {
                s_cache[key] = asset;
            }
            return asset;
        }

        internal static void Reset() => s_cache.Clear();
    }

    /// <summary>The load behind a request: done on the frame after the request was made, or at once when its result is read first.</summary>
    internal sealed class FrameLoad<T>
    {
        readonly AsyncOperation _operation;
        readonly Func<T> _load;
        readonly int _frame;
        T _result;

        internal FrameLoad(AsyncOperation operation, Func<T> load)
        {
            _operation = operation;
            _load = load;
            _frame = Time.frameCount;
        }

        internal T Result
        {
            get
            {
                if (!_operation.isDone)
                {
                    Load();
                }
                return _result;
            }
        }

        internal void OnFrame()
        {
            if (Time.frameCount > _frame)
            {
                Load();
            }
        }

        void Load()
        {
            _result = _load();
            _operation.Complete();
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly FrameLoad<Object> _load;

        internal ResourceRequest(Func<Object> load)
        {
            _load = new FrameLoad<Object>(this, load);
        }

        protected internal override void OnFrame() => _load.OnFrame();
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

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0, 0);

        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0);

        /// <summary>
        /// The path must name a folder here, and crc and offset are ignored. Unity opens an archive
        /// file, checks the CRC when it is not zero and reads from the given offset.
        /// </summary>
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

        static string LastSegment(string name)
        {
            name = name.Replace('\\', '/');
            int slash = name.LastIndexOf('/');
            return slash < 0 ? name : name.Substring(slash + 1);
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        /// <summary>
        /// Only the last segment of name is used, and the bundle folder is searched recursively, so
        /// same-named files in different subfolders resolve to whichever FindFile picks. Unity also
        /// accepts the asset's full path to tell them apart.
        /// </summary>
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
            Object asset = AssetReader.Read(file, file != null ? Path.GetFileNameWithoutExtension(file) : Path.GetFileNameWithoutExtension(segment), type,
                n => LoadAsset(n, typeof(GameObject)));
            if (asset != null)
            {
                _assets[key] = asset;
            }
            return asset;
        }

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
        readonly FrameLoad<AssetBundle> _load;

        internal AssetBundleCreateRequest(Func<AssetBundle> load)
        {
            _load = new FrameLoad<AssetBundle>(this, load);
        }

        protected internal override void OnFrame() => _load.OnFrame();
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly FrameLoad<Object[]> _load;

        internal AssetBundleRequest(Func<Object[]> load)
        {
            _load = new FrameLoad<Object[]>(this, load);
        }

        protected internal override void OnFrame() => _load.OnFrame();
    }

    /// <summary>Nothing is ever cached here (bundles are folders read in place), so there is nothing to clean.</summary>
    public static class Caching
    {
        public static bool CleanCache() => true;
    }
}
