// Stand-in for UnityEngine.GUIUtility (Unity engine stand-in): the system clipboard kept as a value.
namespace UnityEngine
{
    public partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
