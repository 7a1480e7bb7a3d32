// Stand-in for UnityEngine.Random (Unity engine): seeded pseudo-random numbers (InitState reseeds).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// A seed gives a repeatable sequence, but it is drawn from System.Random, so it is not the
        /// sequence Unity gives for the same seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? min + rng.Next(max - min) : max + 1 + rng.Next(min - max);
        }
        public static Vector2 insideUnitCircle { get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Vector3 onUnitSphere { get { float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z); return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z); } }
        public static Color ColorHSV(float hue_min, float hue_max, float saturation_min, float saturation_max, float value_min, float value_max, float alpha_min, float alpha_max)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hue_min, hue_max, value), Mathf.Lerp(saturation_min, saturation_max, value), Mathf.Lerp(value_min, value_max, value));
            c.a = Mathf.Lerp(alpha_min, alpha_max, value);
            return c;
        }
    }
}
