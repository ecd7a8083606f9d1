// Stand-in for the Unity engine: Input (no device: nothing is pressed; touches are those the host or a test sets through EngineHost.SetTouches).
using System;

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

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// Always zero in this stub, unlike Unity, which reports the mouse's position in pixels.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;

        internal static Touch[] s_touches = new Touch[0];

        public static int touchCount => s_touches.Length;

        public static Touch[] touches => (Touch[])s_touches.Clone();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Length)
                throw new ArgumentException("Index out of bounds.");
            return s_touches[index];
        }

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;

        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        /// <summary>
        /// Gives 0 for any name in this stub, unlike Unity, which throws an ArgumentException for
        /// an axis not set up in the project.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
    }
}
