// Stand-in for UnityEngine's legacy Animation, AnimationCurve and ParticleSystem (Unity engine stand-in):
// states keep their time, speed and weight and advance with game time; nothing is posed or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public partial class AnimationState
    {
        internal float m_startTime;
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return enabled ? (Time.time - m_startTime) * speed : 0f; } set { m_startTime = Time.time - (speed != 0f ? value / speed : 0f); } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
        /// <summary>
        /// A state counts as finished once its time reaches the clip length, whatever the clip's
        /// wrap mode, so a looping clip stops here, unlike Unity, where a Loop wrap mode keeps it
        /// playing.
        /// </summary>
        internal bool Finished { get { return enabled && Mathf.Abs(time) >= length; } }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        readonly Queue<string> m_queue = new Queue<string>();
        // The clips the object holds, as Unity serializes them (a placeholder file names them): each is a state by its name.
        AnimationClip[] m_Animations = new AnimationClip[0];
        protected override Object CloneObject() { var a = (Animation)base.CloneObject(); typeof(Animation).GetField("m_states", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(a, m_states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, layer = s.layer }).ToList()); return a; }
        public AnimationClip clip { get; set; }
        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
        public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name) ?? (clip != null && clip.name == name ? Add(clip, name) : null); } }
        List<AnimationState> States { get { foreach (var c in m_Animations) if (c != null && !m_states.Any(s => s.name == c.name)) Add(c, c.name); return m_states; } }

        AnimationState Add(AnimationClip c, string name) { var s = new AnimationState { name = name, clip = c }; m_states.Add(s); return s; }
        public void AddClip(AnimationClip c, string newName) { m_states.RemoveAll(s => s.name == newName); Add(c, newName); }

        AnimationState Start(string name, PlayMode mode)
        {
            var st = this[name];
            if (st == null) return null;
            foreach (var s in m_states) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.enabled = false;
            st.enabled = true; st.weight = 1f; st.m_startTime = Time.time;
            return st;
        }
        public bool Play() { return Play(clip != null ? clip.name : States.Count > 0 ? States[0].name : null, PlayMode.StopSameLayer); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode) { m_queue.Clear(); return animation != null && Start(animation, mode) != null; }
        /// <summary>
        /// Both CrossFade overloads drop fadeLength and switch at once through Play, unlike Unity,
        /// which blends the states' weights over the fade time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) return Start(animation, mode);
            m_queue.Enqueue(animation);
            // The queued name's own state is returned, whereas Unity creates and returns a cloned
            // state for each queued play.
            return this[animation];
        }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(animation, queue, mode); }
        public void Stop() { foreach (var s in m_states) s.enabled = false; m_queue.Clear(); }
        public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
        public bool isPlaying
        {
            get
            {
                foreach (var s in m_states) if (s.Finished) s.enabled = false;
                if (!m_states.Any(s => s.enabled) && m_queue.Count > 0) Start(m_queue.Dequeue(), PlayMode.StopSameLayer);
                return m_states.Any(s => s.enabled);
            }
        }
        public bool IsPlaying(string name) { bool any = isPlaying; var s = m_states.FirstOrDefault(x => x.name == name); return any && s != null && s.enabled; }
    }

    [Serializable]
    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (t > b.time) continue;
                float dt = b.time - a.time, s = dt > 0f ? (t - a.time) / dt : 0f;
                float s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public partial class ParticleSystem : Component
    {
        float m_playedAt = -1f;
        public struct MainModule
        {
            internal ParticleSystem m_ps;
            // A single colour, kept in ParticleSystem.startColor.
            public MinMaxGradient startColor { get { return m_ps.startColor; } set { m_ps.startColor = value.color; } }
        }
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
        public MainModule main { get { return new MainModule { m_ps = this }; } }
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get { return m_playedAt >= 0f && (loop || Time.time - m_playedAt < duration + startLifetime); } }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_playedAt = Time.time; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.m_playedAt = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_playedAt = -1f; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.m_playedAt = -1f; }
    }

    public partial struct ClothSphereColliderPair
    {
        public SphereCollider first { get; set; }
        public SphereCollider second { get; set; }
        public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }
    }
    public partial class Cloth : Component
    {
        public bool enabled { get; set; } = true;
        public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
    }
}
