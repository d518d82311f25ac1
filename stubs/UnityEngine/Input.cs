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
        static readonly bool[] s_mouseDown = new bool[3], s_mouseHeld = new bool[3];
        static int s_stateFrame = -1;
        static readonly List<Touch> s_touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        static void Expire()
        {
            if (s_stateFrame == Time.frameCount) return;
            for (int i = 0; i < 3; i++) s_mouseDown[i] = false;
            s_stateFrame = Time.frameCount;
        }
        /// <summary>Stand-in only: presses or releases a mouse button at a screen position for the next frame.</summary>
        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            Expire(); s_stateFrame = Time.frameCount + 1;
            mousePosition = position;
            if (pressed && !s_mouseHeld[button]) s_mouseDown[button] = true;
            s_mouseHeld[button] = pressed;
        }
        internal static void Reset() { s_touches.Clear(); for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseHeld[i] = false; s_stateFrame = -1; }

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { Expire(); return s_mouseDown[button]; }
        public static bool GetMouseButton(int button) { return s_mouseHeld[button]; }
    }

    public enum KeyCode { Escape = 27 }
}
