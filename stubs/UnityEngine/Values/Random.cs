// Part of the stand-in for the Unity engine.
namespace UnityEngine
{
    public static class Random
    {
        public const int DefaultSeed = 1;

        static uint s0, s1, s2, s3;

        static Random()
        {
            // Every run starts from the fixed DefaultSeed, so sequences repeat from run to run,
            // unlike Unity, which seeds from an arbitrary value at startup.
            InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            uint z = unchecked((uint)seed);
            s0 = Mix(ref z);
            s1 = Mix(ref z);
            s2 = Mix(ref z);
            s3 = Mix(ref z);
            if ((s0 | s1 | s2 | s3) == 0) s3 = 1;
        }

        static uint Mix(ref uint z)
        {
            unchecked
            {
                z += 0x9E3779B9u;
                uint t = z;
                t = (t ^ (t >> 16)) * 0x85EBCA6Bu;
                t = (t ^ (t >> 13)) * 0xC2B2AE35u;
                return t ^ (t >> 16);
            }
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            unchecked
            {
                if (minInclusive < maxExclusive)
                    return minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
                if (minInclusive > maxExclusive)
                    return minInclusive - (int)(Next() % (uint)(minInclusive - maxExclusive));
                return minInclusive;
            }
        }
    }
}
