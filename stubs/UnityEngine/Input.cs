// Stand-in for UnityEngine.Input (Unity engine stand-in): no device; tests and host set the state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        static readonly bool[] s_mouseDown = new bool[3], s_mouseHeld = new bool[3], s_mouseUp = new bool[3];
        static int s_stateFrame = -1;
        static readonly List<Touch> s_touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        static void Expire()
        {
            if (s_stateFrame == Time.frameCount) return;
            s_keysDown.Clear();
            for (int i = 0; i < 3; i++) { s_mouseDown[i] = false; s_mouseUp[i] = false; }
            s_stateFrame = Time.frameCount;
        }
        /// <summary>Stand-in only: presses a key for the next frame.</summary>
        /// <summary>Stand-in only: presses or releases a mouse button at a screen position for the next frame.</summary>
        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            Expire(); s_stateFrame = Time.frameCount + 1;
            mousePosition = position;
            if (pressed && !s_mouseHeld[button]) s_mouseDown[button] = true;
            if (!pressed && s_mouseHeld[button]) s_mouseUp[button] = true;
            s_mouseHeld[button] = pressed;
        }
        internal static void Reset() { s_keysDown.Clear(); s_keysHeld.Clear(); s_touches.Clear(); for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseHeld[i] = s_mouseUp[i] = false; s_stateFrame = -1; }

        public static bool GetKeyDown(KeyCode key) { Expire(); return s_keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { Expire(); return s_mouseDown[button]; }
        public static bool GetMouseButton(int button) { return s_mouseHeld[button]; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
