// Stand-in for UnityEngine.AudioSource.timeSamples (Unity engine stand-in): the play position in samples of the clip.
namespace UnityEngine
{
    public partial class AudioSource
    {
        public int timeSamples
        {
            get { return (int)(time * (clip != null ? clip.frequency : 44100)); }
            set { time = value / (float)(clip != null ? clip.frequency : 44100); }
        }
    }
}
