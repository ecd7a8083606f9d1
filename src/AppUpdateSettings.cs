using UnityEngine;

/// <summary>
/// Where the update server answers the app state, version and asset checks, and how long to wait.
/// </summary>
public class AppUpdateSettings : ScriptableObject
{
    public string AppState;

    public string VersionUpdate;

    public string AssetUpdate;

    public int Timeout = 10;
}
