// Stand-in for UnityEngine.Random (Unity engine stand-in): real math, written for this project.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        /// <summary>
        /// Draws come from an unseeded System.Random, so no sequence matches the one Unity's own
        /// generator would give.
        /// </summary>
        private static System.Random s_Rng = new System.Random();

        private static float Next01() => s_Rng.Next(0, 16777217) / 16777216f;

        public static float value => Next01();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * Next01();
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)s_Rng.NextInt64(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive) return (int)s_Rng.NextInt64((long)maxExclusive + 1, (long)minInclusive + 1);
            return minInclusive;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float t = (float)(s_Rng.NextDouble() * Math.PI * 2.0);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(t), r * (float)Math.Sin(t), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(Next01());

    }
}
