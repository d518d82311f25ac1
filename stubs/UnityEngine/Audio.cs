// Stand-in for UnityEngine's audio (Unity engine stand-in): sources keep clip, volume and play state;
// no sound is made. A playing clip stops after its length in game time.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get; set; }
        public int frequency { get; set; } = 44100;
        // A clip here is always loaded.
        public bool isReadyToPlay { get { return true; } }
    }

    public partial class AudioSource : Behaviour
    {
        float m_startedAt = -1f;
        bool m_paused;
        public AudioClip clip { get; set; }
        // The play position in samples, kept through time and the clip's frequency.
        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { time = clip == null ? 0f : (float)value / clip.frequency; }
        }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get { return m_startedAt < 0f ? 0f : Time.time - m_startedAt; } set { m_startedAt = Time.time - value; } }
        public bool isPlaying
        {
            get
            {
                if (m_startedAt < 0f || m_paused || clip == null) return false;
                if (!loop && Time.time - m_startedAt >= clip.length) { m_startedAt = -1f; return false; }
                return true;
            }
        }
        public void Play() { m_startedAt = Time.time; m_paused = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_startedAt = -1f; m_paused = false; }
        public void Pause() { m_paused = true; }
        public void UnPause() { m_paused = false; }
    }

    public partial class AudioListener : Behaviour
    {
    }
}
