// Stand-in for the Unity engine (UnityEngine): Random, one generator for the whole process,
// reseeded by InitState.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // An int from min up to max - 1 (max excluded); min when the range is empty.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
        }

        // A float from min to max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A uniform random point inside the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }

        // A uniform random rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = generator.NextDouble();
                double a = generator.NextDouble() * 2.0 * Math.PI;
                double b = generator.NextDouble() * 2.0 * Math.PI;
                double s1 = Math.Sqrt(1.0 - u1);
                double s2 = Math.Sqrt(u1);
                return new Quaternion((float)(s1 * Math.Sin(a)), (float)(s1 * Math.Cos(a)),
                    (float)(s2 * Math.Sin(b)), (float)(s2 * Math.Cos(b)));
            }
        }
    }
}
