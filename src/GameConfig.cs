/*
 * Holds the game's symbol, the selected platform and one settings entry per platform, stored as a
 * ScriptableObject asset. Static properties load that asset from Resources on first use and read
 * the entry for the selected platform. Server URLs and network settings come from a second asset
 * loaded from an asset bundle and cached separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig.asset", menuName = "GameConfig", order = 2000)]
public class GameConfig : ScriptableObject
{
    [SerializeField] string _symbol;
    [SerializeField] Platform _currentPlatform;
    [SerializeField] List<PlatformConfig> _platformConfigs;

    static GameConfig _inst;

    /// <summary>
    /// These defaults apply to a newly created asset, giving one entry per platform in this fixed
    /// order; a loaded asset's serialized values replace them.
    /// </summary>
    public GameConfig()
    {
        _symbol = string.Empty;
        _platformConfigs = new List<PlatformConfig>()
        {
            new PlatformConfig(Platform.Official),
            new PlatformConfig(Platform.AppStore),
            new PlatformConfig(Platform.GooglePlay),
            new PlatformConfig(Platform.China),
            new PlatformConfig(Platform.Amazon),
        };
    }

    public PlatformConfig CurrentConfig
    {
        // The list is indexed by the platform's integer value, so each entry's position must equal
        // its platform's enum value.
        get { return _platformConfigs[(int)_currentPlatform]; }
        set { _platformConfigs[(int) _currentPlatform] = value; }
    }

    /// <summary>
    /// Set after the first Resources lookup, so later static reads reuse the cached instance and
    /// skip the lookup.
    /// </summary>
    private static bool _loaded = false;
    private static void LoadConfig()
    {
        _inst = Resources.Load<GameConfig>("GameConfig");
        _loaded = true;
    }

    public static string GameSymbol
    {
        get
        {
            if(!_loaded) LoadConfig();
            return _inst._symbol;
        }
    }

    public static Platform Platform
    {
        get
        {
            if (!_loaded) LoadConfig();
            return _inst.CurrentConfig.Platform;
        }
    }

    public static string ChannelId
    {
        get
        {
            if (!_loaded) LoadConfig();
            return _inst.CurrentConfig.ChannelId;
        }
        set
        {
            if (!_loaded) LoadConfig();
            // Changes only the in-memory entry for the selected platform.
            _inst.CurrentConfig.ChannelId = value;
        }
    }

    public static ServerRegion Region
    {
        get
        {
            if (!_loaded) LoadConfig();
            return _inst.CurrentConfig.Region;
        }
    }

    public static string Version
    {
        get
        {
            if (!_loaded) LoadConfig();
            return _inst.CurrentConfig.Version;
        }
    }

    public static string DisplayVersion
    {
        get
        {
            if (!_loaded) LoadConfig();
            return _inst.CurrentConfig.DisplayVersion;
        }
    }

    /// <summary>
    /// Loaded once from the asset bundle and shared by the Url, ShowWaitingCircle and TimeOut
    /// getters.
    /// </summary>
    static ServerConfig _serverConfig;
    public static string Url
    {
        get {
            if (!_loaded) LoadConfig();
            if (_serverConfig == null) _serverConfig = ABManager.LoadAsset<ServerConfig>("encrypted/scriptableconfig", "ServerConfig");
            // Returns null while the server asset cannot be loaded; otherwise picks the URL for
            // the current platform's region.
            return _serverConfig == null ? null : _serverConfig.Urls[Region];
        }
    }

    public static string RateUrl
    {
        // For example, a Url ending "a/index" and channel "X" becomes "a/rate?channelId=X".
        get { return Url.Replace("index", "rate") + "?channelId=" + ChannelId; }
    }

    public static bool ShowWaitingCircle
    {
        get
        {
            if (!_loaded) LoadConfig();
            if (_serverConfig == null) _serverConfig = ABManager.LoadAsset<ServerConfig>("encrypted/scriptableconfig", "ServerConfig");
            return _serverConfig.ShowWaitingCircle;
        }
    }

    public static int TimeOut
    {
        get
        {
            if (!_loaded) LoadConfig();
            if (_serverConfig == null) _serverConfig = ABManager.LoadAsset<ServerConfig>("encrypted/scriptableconfig", "ServerConfig");
            return _serverConfig.TimeOut;
        }
    }
}
