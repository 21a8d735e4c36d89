// Stand-in for UnityEngine.Random (Unity engine): int ranges exclude the maximum, float ranges include it.
namespace UnityEngine
{
    /// <summary>
    /// Backed by System.Random, so a seed gives other sequences than Unity's, and value never
    /// returns 1, which Unity's can.
    /// </summary>
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return s_Random.Next(minInclusive, maxExclusive);
            }
            return minInclusive == maxExclusive ? minInclusive : s_Random.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
