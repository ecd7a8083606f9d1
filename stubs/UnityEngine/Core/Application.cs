// Stand-in for the Unity engine: Application (paths from EngineHost.SetPaths, platform, quit, URLs).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LowMemoryCallback();

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static bool s_quitRequested;
        static string s_dataPath;
        static string s_streamingAssetsPath;
        static string s_persistentDataPath;
        static string s_temporaryCachePath;

        static Application()
        {
            Debug.Logged += (condition, stackTrace, type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath)
        {
            s_dataPath = Path.GetFullPath(dataPath);
            s_streamingAssetsPath = Path.GetFullPath(streamingAssetsPath);
            s_persistentDataPath = Path.GetFullPath(persistentDataPath);
            s_temporaryCachePath = Path.Combine(s_persistentDataPath, "cache");
            Directory.CreateDirectory(s_persistentDataPath);
            Directory.CreateDirectory(s_temporaryCachePath);
            PlayerPrefs.Reset();
        }

        static string Default(ref string path, string folder)
        {
            if (path == null)
            {
                path = Path.Combine(Path.GetTempPath(), "unity-standin", folder);
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public static string dataPath => Default(ref s_dataPath, "Data");

        public static string streamingAssetsPath => Default(ref s_streamingAssetsPath, "StreamingAssets");

        public static string persistentDataPath => Default(ref s_persistentDataPath, "Persistent");

        public static string temporaryCachePath => Default(ref s_temporaryCachePath, "Cache");

        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        public static bool isPlaying => true;

        public static string identifier { get; set; } = "com.example.game";

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>The integrity check is available, and no build here can be confirmed genuine.</summary>
        public static bool genuineCheckAvailable => true;

        /// <summary>
        /// Always false here, unlike Unity, which returns true unless the build was altered after
        /// it was made.
        /// </summary>
        public static bool genuine => false;

        public static event LowMemoryCallback lowMemory;

        public static event LogCallback logMessageReceived;

        public static event Action quitting;

        /// <summary>
        /// Only sets a flag in this stub, unlike Unity, which closes the running player itself.
        /// </summary>
        public static void Quit()
        {
            s_quitRequested = true;
        }

        internal static void DoQuit()
        {
            PlayerLoop.SendToAll("OnApplicationQuit", null);
            quitting?.Invoke();
        }

        /// <summary>
        /// Only logs the URL here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Reset()
        {
            s_quitRequested = false;
            lowMemory = null;
            quitting = null;
            logMessageReceived = null;
            targetFrameRate = -1;
        }
    }
}
