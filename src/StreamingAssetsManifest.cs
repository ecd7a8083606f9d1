using UnityEngine;

/// <summary>
/// The files under StreamingAssets, relative to it, that are copied to persistent data on first
/// start.
/// </summary>
public class StreamingAssetsManifest : ScriptableObject
{
    public string[] Paths = new string[0];
}
