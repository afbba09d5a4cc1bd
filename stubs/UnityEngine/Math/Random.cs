// Stand-in for the engine's Random: static random numbers (int ranges exclude max, float ranges include it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // min <= result < max; min when they are equal; max < result <= min when min > max.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return minInclusive - rng.Next(0, minInclusive - maxExclusive);
        }

        // A value between min and max, both included (in either order).
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = (float)rng.NextDouble();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // A point spread evenly over the disc of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(rng.NextDouble());
                double angle = rng.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }
}
