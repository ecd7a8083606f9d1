public interface IPhotonCfgData : ICfgData
{
    string[] AvailableAddress { get; }

    /// <summary>
    /// The address PingTester measured fastest, or the first one while no test has finished.
    /// </summary>
    string BestServerAddress { get; }

    int Port { get; }

    string PluginName { get; }

    int MatchVersion { get; }

    int EmptyRoomTtl { get; }

    int SendRate { get; }

    int MaxSendRateSerialize { get; }

    IntIntDictionary SendRateSerializeOfPing { get; }

    float BaseDelay { get; }

    float ExtrapolationLerpModulus { get; }

    int FirstReconnectTime { get; }

    int SecondReconnectTime { get; }
}
