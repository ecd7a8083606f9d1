using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the asset bundles kept under the platform folder of persistent data and serves assets by
/// bundle name, e.g. "ui/sprites" for the folder Android/ui/sprites. Bundles are read as they are.
/// AssetBundleManifest comes from AssetBundleManifest.json beside the bundles; its VersionCode
/// tells the update server which asset build is installed.
/// </summary>
public class ABManager : MonoBehaviour
{
    [Serializable]
    public class Manifest
    {
        public int VersionCode;
    }

    private const string ManifestFileName = "AssetBundleManifest.json";

    private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
    private static string _rootPath;

    public static bool Loaded { get; private set; }

    public static Manifest AssetBundleManifest { get; private set; }

    public static void Initialize()
    {
        _rootPath = PathUtils.PathCombine(Application.persistentDataPath, AppSettings.GetPlatform());
        if (FindObjectOfType<ABManager>() == null)
        {
            var go = new GameObject(typeof(ABManager).Name);
            DontDestroyOnLoad(go);
            go.AddComponent<ABManager>();
        }
    }

    /// <summary>
    /// Every folder under the root that holds files is a bundle, named by its relative path in lower
    /// case.
    /// </summary>
    public IEnumerator LoadAllAssetbundles()
    {
        if (Directory.Exists(_rootPath))
        {
            var manifestPath = PathUtils.PathCombine(_rootPath, ManifestFileName);
            if (File.Exists(manifestPath))
            {
                AssetBundleManifest = JsonUtility.FromJson<Manifest>(File.ReadAllText(manifestPath));
            }
            foreach (var folder in Directory.GetDirectories(_rootPath, "*", SearchOption.AllDirectories))
            {
                if (Directory.GetFiles(folder).Length == 0)
                {
                    continue;
                }
                var bundleName = folder.Substring(_rootPath.Length + 1).Replace(Path.DirectorySeparatorChar, '/').ToLowerInvariant();
                if (!_bundles.ContainsKey(bundleName))
                {
                    var bundle = AssetBundle.LoadFromFile(folder);
                    if (bundle != null)
                    {
                        _bundles[bundleName] = bundle;
                    }
                }
            }
        }
        Loaded = true;
        yield break;
    }

    /// <summary>
    /// Returns null when the bundle is not loaded.
    /// </summary>
    public static T LoadAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        AssetBundle bundle;
        if (!_bundles.TryGetValue(bundleName.ToLowerInvariant(), out bundle))
        {
            return null;
        }
        return bundle.LoadAsset<T>(assetName);
    }

    public static IEnumerator Unload()
    {
        foreach (var bundle in _bundles.Values)
        {
            bundle.Unload(false);
        }
        _bundles.Clear();
        AssetBundleManifest = null;
        Loaded = false;
        yield break;
    }
}
