using UnityEngine;

/// <summary>
/// Who this client is. The user id is kept in PlayerPrefs, so it lasts across starts until another
/// account takes its place; the device id is the device's own.
/// </summary>
public static class Identifys
{
    private const string UserIdKey = "UserId";

    public static string UserId
    {
        get { return PlayerPrefs.GetString(UserIdKey, string.Empty); }
        set
        {
            PlayerPrefs.SetString(UserIdKey, value);
            PlayerPrefs.Save();
        }
    }

    public static string DeviceId
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }
}
