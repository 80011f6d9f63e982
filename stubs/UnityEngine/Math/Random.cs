// Stand-in for the Unity engine's math types (UnityEngine.Random): plain pseudo-random numbers, not Unity's code.
namespace UnityEngine
{
    /// <summary>Random numbers from one System.Random seeded with 1, so runs repeat; InitState reseeds it.</summary>
    public static class Random
    {
        private static System.Random m_Random = new System.Random(1);

        public static void InitState(int seed)
        {
            m_Random = new System.Random(seed);
        }

        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value => (float)(m_Random.Next() / (double)(int.MaxValue - 1));

        /// <summary>A number between min and max, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>An integer from min up to but not including max; min when they are equal; swapped when min is above max.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive > maxExclusive)
            {
                int swap = minInclusive;
                minInclusive = maxExclusive;
                maxExclusive = swap;
            }
            return minInclusive == maxExclusive ? minInclusive : m_Random.Next(minInclusive, maxExclusive);
        }
    }
}
