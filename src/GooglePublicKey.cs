/*
 * Lazily loads the GooglePublicKey asset from Resources the first time PublicKey is read, decrypts
 * its serialized encrypted field once, and caches the plain value on that shared instance for
 * every later read.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GooglePublicKey.asset", menuName = "GooglePublicKey", order = 2100)]
public class GooglePublicKey : ScriptableObject
{
    [SerializeField, InspectorReadOnly]
    private string _encrypKey;

    private string _decryptKey;

    private static GooglePublicKey _inst;

    private static bool _loaded = false;

    /// <summary>
    /// Needs an asset named GooglePublicKey in a Resources folder; if none is found, Resources.Load
    /// returns null and the next line throws.
    /// </summary>
    private static void LoadConfig()
    {
        _inst = Resources.Load<GooglePublicKey>(nameof(GooglePublicKey));

        _inst._decryptKey = DESEncryption.Decrypt(_inst._encrypKey, "string");

        _loaded = true;
    }

    [ShowInInspector]
    public static string PublicKey
    {
        get
        {
            if (!_loaded)
                LoadConfig();

            return _inst._decryptKey;
        }
    }

}
