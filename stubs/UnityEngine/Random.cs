// Engine stand-in (Unity): Random, the engine's random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // In [0,1].
        public static float value
        {
            get { return (float)rng.NextDouble(); }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = rng.NextDouble() * 2 - 1;
                double phi = rng.NextDouble() * 2 * Math.PI;
                double r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(phi)), (float)(r * Math.Sin(phi)), (float)z);
            }
        }

        // Max is inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Max is exclusive; an empty range gives min.
        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min;
        }
    }
}
