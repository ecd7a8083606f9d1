/*
 * Sets up the app at startup: quality level, full screen, frame rate, background loading priority
 * and a low-memory log hook, and quits when a genuine check is available and fails. It compares
 * the version code of the bundled About resource with the one stored in PlayerPrefs to detect the
 * first launch of a new version, and exposes static flags and helpers to other scripts.
 */
using System;
using UnityEngine;

/// <summary>
/// The minimum execution order lets this Awake run ahead of other scripts' Awake, so
/// IsFirstLaunchApp is already set when they read it.
/// </summary>
[DefaultExecutionOrder(Int32.MinValue)]
public class AppSettings : MonoBehaviour
{
    public static bool AppQuit;
    public static bool IsFirstLaunchApp;

    private int _screenWidth;
    private int _screenHeight;

    public int TargetFrameRate = 30;

    private string _aboutText = string.Empty;

    // Use this for initialization
    void Awake ()
	{
        QualitySettings.SetQualityLevel(6);
	    Debug.LogFormat("Quality : {0}", QualitySettings.names[QualitySettings.GetQualityLevel()]);
        // The native size is captured once, so SetResolution always scales from it rather than
        // from an already reduced resolution.
        _screenWidth = Screen.width;
        _screenHeight = Screen.height;
        useGUILayout = false;
        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            Application.Quit ();
        }
        
        Screen.fullScreen = true;
        Application.targetFrameRate = TargetFrameRate;

        Application.backgroundLoadingPriority = ThreadPriority.High;
        
        About about = Resources.Load<About>("About");
        if (about != null)
        {
            _aboutText = about.ToString ();
            // A missing key reads as 0, so a fresh install also counts as a first launch; the
            // stored sync flags and cached post data are then cleared for the new version.
            if (about.VersionCode != PlayerPrefs.GetInt ("VersionCode"))
            {
                IsFirstLaunchApp = true;
                PlayerPrefs.SetInt("StreamingAssetsSynced", 0);
                PlayerPrefs.SetInt("StreamingAssetsUncompressed", 0);
                PlayerPrefs.SetInt ("VersionCode", about.VersionCode);
                PlayerPrefs.SetString ("About", GameConfig.Version + "(" + about.VersionCode + ")");

                PlayerPrefs.DeleteKey("AssetsUpdateCheckPostData");

                PlayerPrefs.Save();
            }
        }

        Debug.Log("IsFirstLaunchApp : " + IsFirstLaunchApp);

        Application.lowMemory += ApplicationOnLowMemory;
	}

    public static string GetPlatform()
    {
        return "Android";
    }

    public void SetSleepTimeout (int sleepTimeout)
    {
        Screen.sleepTimeout = sleepTimeout;
    }

    public void SetResolution (float scale)
    {
        // Scale is clamped to 0.5–1; for example 0.3 on a 1920x1080 screen becomes 0.5 and
        // requests 960x540.
        scale = Mathf.Clamp (scale, 0.5f, 1f);
        SetResolution (Mathf.RoundToInt(_screenWidth * scale), Mathf.RoundToInt (_screenHeight * scale), true);
    }

    private void SetResolution (int width, int height, bool fullscreen)
    {
        StartCoroutine(UnityExtensions.SetResolution(width, height, fullscreen));
    }

    public static bool InternetReachabe
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    private void ApplicationOnLowMemory()
    {
        Debug.LogWarning("ApplicationOnLowMemory");
    }

    private void OnDestroy()
    {
        Application.lowMemory -= ApplicationOnLowMemory;
    }

    private void OnApplicationQuit()
    {
        AppQuit = true;
    }

}
