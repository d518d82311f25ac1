// Stand-in for the UnityEngine.UI namespace (Unity engine stand-in): the files that import it use none of its types.
namespace UnityEngine.UI
{
    internal static class Namespace { }
}
