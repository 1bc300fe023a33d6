// Stand-in for UnityEngine.Random (Unity engine): seedable xorshift128 generator; float Range is inclusive,
// int Range excludes its upper bound.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;
        private static bool seeded;

        public static void InitState(int seed)
        {
            // Spread the seed over the four state words with a multiplicative recurrence.
            s0 = (uint)seed;
            s1 = 1812433253u * s0 + 1u;
            s2 = 1812433253u * s1 + 1u;
            s3 = 1812433253u * s2 + 1u;
            if ((s0 | s1 | s2 | s3) == 0u) s3 = 1u;
            seeded = true;
        }

        private static uint NextUInt()
        {
            if (!seeded) InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // min <= result < max; min == max gives min; min > max gives max < result <= min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + (long)(NextUInt() % (ulong)((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - (long)(NextUInt() % (ulong)((long)minInclusive - maxExclusive)));
            return minInclusive;
        }
    }
}
