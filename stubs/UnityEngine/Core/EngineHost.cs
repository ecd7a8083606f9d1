// Stand-in for the Unity engine: the host's handle on the player (paths, scene builder, frames, reset).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the root objects of scene &lt;name&gt;; false = unknown scene (it loads empty).</summary>
        public static Func<string, bool> SceneBuilder;

        /// <summary>The scenes "in the build settings", for build indices; optional.</summary>
        public static List<string> BuildScenes = new List<string>();

        /// <summary>The time one frame advances (seconds of unscaled time).</summary>
        public static float FrameStep
        {
            get => Time.s_step;
            set => Time.s_step = value;
        }

        /// <summary>When true, Run waits so that each frame takes FrameStep of wall-clock time (a live player); tests leave it false.</summary>
        public static bool PaceToWallClock { get; set; }

        public static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath)
        {
            Application.SetPaths(dataPath, streamingAssetsPath, persistentDataPath);
        }

        /// <summary>The fingers on the screen that Input reports from now on, until set again (none at start).</summary>
        public static void SetTouches(params Touch[] touches) => Input.s_touches = touches ?? new Touch[0];

        /// <summary>Runs one frame.</summary>
        public static void Step() => PlayerLoop.Step();

        /// <summary>Runs frames until Application.Quit or <paramref name="maxFrames"/>; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int frames = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (frames < maxFrames && !Application.s_quitRequested)
            {
                Step();
                frames++;
                if (PaceToWallClock)
                {
                    double ahead = frames * (double)FrameStep - clock.Elapsed.TotalSeconds;
                    if (ahead > 0)
                    {
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
                    }
                }
            }
            if (Application.s_quitRequested)
            {
                Application.DoQuit();
            }
            return frames;
        }

        /// <summary>Destroys every object and scene and clears the engine's statics.</summary>
        public static void Reset()
        {
            List<GameObject> roots;
            while ((roots = SceneRegistry.AllRootGameObjects().FindAll(root => !Object.IsDead(root))).Count > 0)
            {
                foreach (GameObject root in roots)
                {
                    LifeCycle.Destroy(root);
                }
            }
            foreach (ScriptableObject so in ScriptableObject.Live.ToArray())
            {
                so.OnDestroyNow();
            }
            ScriptableObject.Live.Clear();
            SceneRegistry.Reset();
            PlayerLoop.Reset();
            Coroutines.Reset();
            Invoker.Reset();
            AsyncOperation.Reset();
            SceneManager.Reset();
            Time.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            AssetBundle.Reset();
            Random.Reset();
            PlainReset.Reset();
        }
    }
}
