// Stand-in for the Unity engine: clears the settable state of the plain subsystems (EngineHost.Reset).
namespace UnityEngine
{
    internal static class PlainReset
    {
        internal static void Reset()
        {
            Screen.SetResolution(1280, 720, true);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Physics.ResetState();
            RenderTexture.active = null;
            Input.s_touches = new Touch[0];
        }
    }
}
