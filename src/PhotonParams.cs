using UnityEngine;

/// <summary>
/// The battle server's addresses and the network rates of a battle.
/// </summary>
public class PhotonParams : ScriptableObject
{
    public string[] AvailableAddress = new string[0];

    public int Port;

    public string PluginName;

    public int MatchVersion;

    public int EmptyRoomTtl;

    public int SendRate;

    public int MaxSendRateSerialize;

    /// <summary>
    /// Serialize rate allowed up to each ping, e.g. {100: 10} sends 10 times a second at ping 100
    /// or less.
    /// </summary>
    public IntIntDictionary SendRateSerializeOfPing = new IntIntDictionary();

    public float BaseDelay;

    public float ExtrapolationLerpModulus;

    public int FirstReconnectTime;

    public int SecondReconnectTime;
}
