// Stand-in for the Unity engine: Random, a seedable xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint state0;
        private static uint state1;
        private static uint state2;
        private static uint state3;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            state0 = (uint)seed;
            state1 = state0 * 1812433253u + 1u;
            state2 = state1 * 1812433253u + 1u;
            state3 = state2 * 1812433253u + 1u;
        }

        /// <summary>A value in [0, 1], both ends included.</summary>
        public static float value => (NextUInt() & 0x7FFFFFu) / 8388607f;

        /// <summary>A value in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>A value in [minInclusive, maxExclusive); minInclusive when both are equal.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (maxExclusive > minInclusive)
            {
                uint span = (uint)(maxExclusive - minInclusive);
                return (int)(minInclusive + NextUInt() % span);
            }
            uint reverseSpan = (uint)(minInclusive - maxExclusive);
            return (int)(minInclusive - NextUInt() % reverseSpan);
        }

        private static uint NextUInt()
        {
            uint t = state0 ^ (state0 << 11);
            state0 = state1;
            state1 = state2;
            state2 = state3;
            state3 = state3 ^ (state3 >> 19) ^ t ^ (t >> 8);
            return state3;
        }
    }
}
