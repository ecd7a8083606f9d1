// Stand-in for the Unity engine: Time, advanced by a fixed step each frame of EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static double s_levelLoadTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static bool s_inFixedTimeStep;
        internal static float s_step = 1f / 30f;

        public static float time => (float)(s_inFixedTimeStep ? s_fixedTime : s_time);

        public static double timeAsDouble => s_inFixedTimeStep ? s_fixedTime : s_time;

        public static float deltaTime => s_inFixedTimeStep ? fixedDeltaTime : s_deltaTime;

        /// <summary>
        /// This value grows only by the fixed step added in BeginFrame, not by wall-clock time as
        /// Unity's value does.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        public static float timeSinceLevelLoad => (float)(s_time - s_levelLoadTime);

        internal static void BeginFrame()
        {
            frameCount++;
            s_unscaledDeltaTime = s_step;
            s_deltaTime = s_step * timeScale;
            s_unscaledTime += s_step;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_fixedTime = s_levelLoadTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixedTimeStep = false;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }
    }
}
