// Stand-in for UnityEngine.Input (Unity engine stand-in): no device; tests and host set the state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static readonly bool[] s_mouseHeld = new bool[3];
        static readonly int[] s_downFrame = { -1, -1, -1 };
        static readonly List<Touch> s_touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        /// <summary>Stand-in only: presses or releases a mouse button at a screen position for the next frame; a new press is down on that frame only.</summary>
        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed && !s_mouseHeld[button]) s_downFrame[button] = Time.frameCount + 1;
            s_mouseHeld[button] = pressed;
        }
        internal static void Reset() { s_touches.Clear(); for (int i = 0; i < 3; i++) { s_mouseHeld[i] = false; s_downFrame[i] = -1; } }

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return s_downFrame[button] == Time.frameCount; }
        public static bool GetMouseButton(int button) { return s_mouseHeld[button]; }
    }

    public enum KeyCode { Escape = 27 }
}
