// Stand-in for UnityEngine.Random: a seeded xorshift128 generator; Range is max-exclusive for ints and max-inclusive for floats.
namespace UnityEngine
{
    /// <summary>
    /// Every caller shares one static xorshift state, so InitState with the same seed replays the
    /// same sequence.
    /// </summary>
    public static class Random
    {
        static uint s_X, s_Y, s_Z, s_W;

        static Random() { InitState((int)System.DateTime.Now.Ticks); }

        public static void InitState(int seed)
        {
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y; s_Y = s_Z; s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
            return maxExclusive + 1 + (int)(Next() % (uint)(minInclusive - maxExclusive));
        }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
    }
}
