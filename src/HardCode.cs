/*
 * Keeps two encrypted strings, an asset bundle value and an HTTP value, in a Resources asset. The
 * first read of either static property loads the asset and decrypts both fields, using the class
 * name as the key. Both plain results are cached on the shared instance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HardCode.asset", menuName = "HardCode", order = 1100)]
public class HardCode : ScriptableObject
{
    private static HardCode _inst = null;

    [SerializeField,InspectorReadOnly]
    private string _assetBundle;

    [InspectorReadOnly, SerializeField]
    private string _http;

    private string _tempAssetBundle;
    private string _tempHttp;

    /// <summary>
    /// One flag serves both properties, so a single LoadConfig call fills AssetBundle and Http
    /// together.
    /// </summary>
    private static bool _loaded;

    private static void LoadConfig()
    {
        _inst = Resources.Load<HardCode>(nameof(HardCode));

        _inst._tempAssetBundle = DESEncryption.Decrypt(_inst._assetBundle, nameof(HardCode));
        _inst._tempHttp = DESEncryption.Decrypt(_inst._http, nameof(HardCode));
        _loaded = true;
    }

    [ShowInInspector]
    public static string AssetBundle
    {
        get
        {
            if (!_loaded)
                LoadConfig();

            return _inst._tempAssetBundle;
        }
    }

    [ShowInInspector]
    public static string Http
    {
        get
        {
            if (!_loaded)
                LoadConfig();

            return _inst._tempHttp;
        }
    }
}
