using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Device services of the Android host. There is no native dialog here: ShowDialog logs the
/// dialog and no button is ever pressed. The country is the region of the host.
/// </summary>
public static class Android
{
    public static string GetCountry()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    public static string GetWifiSSID()
    {
        return string.Empty;
    }

    public static void ShowDialog(string title, string message, string positiveButton, string negativeButton, bool cancelable = true, Action<int> callback = null)
    {
        Debug.LogFormat("Android dialog: {0}: {1} [{2}] [{3}]", title, message, positiveButton, negativeButton);
    }
}
