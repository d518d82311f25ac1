// Stand-in for UnityEngine.Debug (Unity engine stand-in): writes to the console.
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static bool Quiet;
        static void Write(string level, object message) { if (!Quiet) Console.WriteLine(level + (message ?? "Null")); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        /// <summary>
        /// The body is empty in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
