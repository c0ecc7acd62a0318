// Stand-in for UnityEngine's Random (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>Engine random numbers (main thread). Seeded randomly at start; InitState makes runs repeatable.</summary>
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// <summary>Float in [0, 1].</summary>
        public static float value
        {
            get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>Float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>Integer in [min, max): max excluded; min when both are equal; (max, min] when min is larger.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
            }
            return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
        }
    }
}
