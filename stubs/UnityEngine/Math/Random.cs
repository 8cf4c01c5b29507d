// Stands in for the engine's Random (static generator; here System.Random-backed with a fixed seed).
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random s_rng = new System.Random(0);
        public static int Range(int min, int max) => max > min ? s_rng.Next(min, max) : min;
        // max included, as in the engine
        public static float Range(float min, float max) => min + (max - min) * (float)(s_rng.Next(0x1000001) / (double)0x1000000);
    }
}
