// Stand-in for UnityEngine.Time (Unity engine stand-in): advanced by Engine.Tick, not by the wall clock.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Returns the summed tick lengths, so it stands still between ticks, while Unity's
        /// realtimeSinceStartup follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        const float k_MaximumDeltaTime = 0.3333333f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Mathf.Min(dt, k_MaximumDeltaTime);
            smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
            time += deltaTime;
            frameCount++;
        }
        internal static void ResetClock() { deltaTime = unscaledDeltaTime = smoothDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
    }
}
