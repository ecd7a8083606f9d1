/// <summary>
/// Battle server settings read from the PhotonParams asset.
/// </summary>
public class PhotonCfgData : IPhotonCfgData, ICfgData
{
    /// <summary>
    /// Null until LoadConfig runs; every getter below reads through it, so LoadConfig must come
    /// first.
    /// </summary>
    private PhotonParams _params;

    public void LoadConfig()
    {
        // Loads the PhotonParams asset through Loader; a later call replaces the asset held here.
        _params = Loader.ScriptableConfigLoader<PhotonParams>("PhotonParams");
    }

    public string[] AvailableAddress
    {
        get { return _params.AvailableAddress; }
    }

    /// <summary>
    /// Worked out again on every read, so a new ping result can change the address between two
    /// reads.
    /// </summary>
    public string BestServerAddress
    {
        get
        {
            int index = PingTester.GetMinPingIndex();
            // A negative index from PingTester falls back to the first address, e.g. -1 gives
            // AvailableAddress[0].
            return _params.AvailableAddress[index < 0 ? 0 : index];
        }
    }

    public int Port
    {
        get { return _params.Port; }
    }

    public string PluginName
    {
        get { return _params.PluginName; }
    }

    public int MatchVersion
    {
        get { return _params.MatchVersion; }
    }

    public int EmptyRoomTtl
    {
        get { return _params.EmptyRoomTtl; }
    }

    public int SendRate
    {
        get { return _params.SendRate; }
    }

    public int MaxSendRateSerialize
    {
        get { return _params.MaxSendRateSerialize; }
    }

    /// <summary>
    /// Hands out the asset's own dictionary object, so changes made through it reach the asset.
    /// </summary>
    public IntIntDictionary SendRateSerializeOfPing
    {
        get { return _params.SendRateSerializeOfPing; }
    }

    public float BaseDelay
    {
        get { return _params.BaseDelay; }
    }

    public float ExtrapolationLerpModulus
    {
        get { return _params.ExtrapolationLerpModulus; }
    }

    public int FirstReconnectTime
    {
        get { return _params.FirstReconnectTime; }
    }

    public int SecondReconnectTime
    {
        get { return _params.SecondReconnectTime; }
    }
}
