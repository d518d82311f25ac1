// Stand-in for UnityEngine.Transform.GetChildCount (Unity engine stand-in): the obsolete form of childCount.
namespace UnityEngine
{
    public partial class Transform
    {
        public int GetChildCount() { return childCount; }
    }
}
