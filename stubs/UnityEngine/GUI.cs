// Stand-in for UnityEngine's immediate-mode GUI (Unity engine stand-in): nothing is drawn, no button is pressed.
namespace UnityEngine
{
    public static partial class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
    public static partial class GUILayout
    {
        public static bool Button(string text) { return false; }
        public static void Label(string text) { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}
