// Stand-in for UnityEngine.AudioSource.timeSamples (Unity engine stand-in): the play position in samples,
// kept through time and the clip's frequency.
namespace UnityEngine
{
    public partial class AudioSource
    {
        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { time = clip == null ? 0f : (float)value / clip.frequency; }
        }
    }
}
