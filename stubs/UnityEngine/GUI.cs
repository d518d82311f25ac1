// Stand-in for UnityEngine's immediate-mode GUI (Unity engine stand-in): nothing is drawn, no button is pressed.
namespace UnityEngine
{
    public partial class GUIStyle { public int fontSize { get; set; } public GUIStyle() { } public GUIStyle(GUIStyle other) { fontSize = other.fontSize; } }
    public partial class GUIContent { public string text { get; set; } public GUIContent(string text) { this.text = text; } }
    public sealed class GUILayoutOption { }

    public static partial class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
    }
    public static partial class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
