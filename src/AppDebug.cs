using UnityEngine;
using System.IO;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif


[DefaultExecutionOrder(Int32.MinValue)]
public class AppDebug : MonoBehaviour
{ 
    private static string GetWifiName()
    {
        return Android.GetWifiSSID();
    }

    [InspectorButton("ResetAllData")]
    public static void ResetAllData()
    {
        try
        {
            DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
            info.Delete(true);
        }
        catch (Exception)
        {
        }
        
        Caching.CleanCache();
        PlayerPrefs.DeleteAll();
    }

    void OnDestroy()
    {

    }
}
