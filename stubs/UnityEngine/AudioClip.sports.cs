// Stand-in for UnityEngine.AudioClip.isReadyToPlay (Unity engine stand-in): a clip here is always loaded.
namespace UnityEngine
{
    public partial class AudioClip
    {
        public bool isReadyToPlay { get { return true; } }
    }
}
