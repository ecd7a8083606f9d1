/*
 * Maps each ServerRegion to a server URL in an editable asset, together with a request timeout and
 * a waiting-indicator flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equality and hashing both use the enum's numeric value, so two regions match only when their
/// values are equal.
/// </summary>
public struct ServerRegionComparer : IEqualityComparer<ServerRegion>
{
    public bool Equals(ServerRegion x, ServerRegion y)
    {
        return x == y;
    }

    public int GetHashCode(ServerRegion terrainName)
    {
        return (int)terrainName;
    }
}

[Serializable]
public class ServerRegionStringDictionary : SerializableDictionary<ServerRegion, string>
{
    public ServerRegionStringDictionary(ServerRegionComparer comparer) : base(comparer)
    {
    }
}

[CreateAssetMenu(fileName = "ServerConfig.asset", menuName = "ServerConfig", order = 1100)]
public class ServerConfig : ScriptableObject
{
    /// <summary>
    /// These entries are defaults for newly created assets; values saved in the asset replace them
    /// when it is deserialized.
    /// </summary>
    public ServerRegionStringDictionary Urls = new ServerRegionStringDictionary( new ServerRegionComparer())
    {
        {ServerRegion.China, "http://192.168.0.89/TK/index.php" },
        {ServerRegion.Global, "http://global.tk.example/TK/index.php" },
    };

    public int TimeOut = 30;
    public bool ShowWaitingCircle;
}
