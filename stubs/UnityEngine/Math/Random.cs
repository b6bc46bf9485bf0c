// Stand-in for the Unity engine's Random type.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The setting CASINO_RANDOM_SEED fixes the engine's seed at start, so a run repeats.
        private static System.Random s_Random = int.TryParse(Environment.GetEnvironmentVariable("CASINO_RANDOM_SEED"), out int seed)
            ? new System.Random(seed) : new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // Max is exclusive; returns min when min == max; with min > max the result is in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_Random.Next(min, max);
            return s_Random.Next(max + 1, min + 1);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return (float)(min + (max - min) * NextInclusive());
        }

        public static float value { get { return (float)NextInclusive(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(NextInclusive());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        // Uniform in [0, 1], both ends included.
        private static double NextInclusive()
        {
            return s_Random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1);
        }
    }
}
