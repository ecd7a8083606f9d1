// Stand-in for the Unity engine: Input (nothing is pressed unless a host or test sets it through the Set* methods).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum TouchType
    {
        Direct = 0,
        Indirect = 1,
        Stylus = 2
    }

    public enum IMECompositionMode
    {
        Auto = 0,
        On = 1,
        Off = 2
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float altitudeAngle { get; set; }
        public float azimuthAngle { get; set; }
        public float radius { get; set; }
        public float radiusVariance { get; set; }
    }

    public static class Input
    {
        // A change made while frame N is current (or before frame N+1 starts) is seen as "down"/"up" during frame N+1.
        private struct ButtonState
        {
            public bool Pressed;
            public int ChangeFrame;
        }

        private static readonly Dictionary<KeyCode, ButtonState> s_Keys = new Dictionary<KeyCode, ButtonState>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, ButtonState> s_Buttons = new Dictionary<string, ButtonState>();
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool mousePresent => true;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool anyKey
        {
            get
            {
                foreach (ButtonState s in s_Keys.Values)
                {
                    if (s.Pressed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Keys.Keys)
                {
                    if (GetKeyDown(k))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static string inputString { get; private set; } = string.Empty;
        public static string compositionString => string.Empty;
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static Vector2 compositionCursorPos { get; set; }
        public static bool imeIsSelected => false;
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static bool backButtonLeavesApp { get; set; }

        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        private static int FrameNow => Time.frameCount;

        private static bool IsDown(ButtonState s) => s.Pressed && s.ChangeFrame + 1 == FrameNow;
        private static bool IsUp(ButtonState s) => !s.Pressed && s.ChangeFrame + 1 == FrameNow;

        public static bool GetKey(KeyCode key) => s_Keys.TryGetValue(key, out ButtonState s) && s.Pressed;
        public static bool GetKeyDown(KeyCode key) => s_Keys.TryGetValue(key, out ButtonState s) && IsDown(s);
        public static bool GetKeyUp(KeyCode key) => s_Keys.TryGetValue(key, out ButtonState s) && IsUp(s);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool GetButton(string buttonName) => s_Buttons.TryGetValue(buttonName, out ButtonState s) && s.Pressed;
        public static bool GetButtonDown(string buttonName) => s_Buttons.TryGetValue(buttonName, out ButtonState s) && IsDown(s);
        public static bool GetButtonUp(string buttonName) => s_Buttons.TryGetValue(buttonName, out ButtonState s) && IsUp(s);

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static void ResetInputAxes()
        {
            s_Axes.Clear();
            s_Keys.Clear();
            s_Buttons.Clear();
        }

        private static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return KeyCode.None;
            }
            if (name.Length == 1 && char.IsLetter(name[0]))
            {
                return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            return Enum.TryParse(name.Replace(" ", string.Empty), true, out KeyCode k) ? k : KeyCode.None;
        }

        // Host/test side: set the state the game reads.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (s_Keys.TryGetValue(key, out ButtonState s) && s.Pressed == pressed)
            {
                return;
            }
            s_Keys[key] = new ButtonState { Pressed = pressed, ChangeFrame = FrameNow };
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        public static void SetButton(string buttonName, bool pressed)
        {
            if (s_Buttons.TryGetValue(buttonName, out ButtonState s) && s.Pressed == pressed)
            {
                return;
            }
            s_Buttons[buttonName] = new ButtonState { Pressed = pressed, ChangeFrame = FrameNow };
        }

        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetMouseScrollDelta(Vector2 delta) => mouseScrollDelta = delta;
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
        public static void SetInputString(string value) => inputString = value ?? string.Empty;
        public static void SetTouches(params Touch[] touches) => s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];

        // Clears every set state (engine reset between tests).
        public static void ResetAll()
        {
            ResetInputAxes();
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            inputString = string.Empty;
        }
    }
}
