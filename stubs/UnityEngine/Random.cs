// Stand-in for Unity's Random (engine is not rebuilt): seedable pseudo-random numbers.
namespace UnityEngine;

public static class Random
{
    static int s_Seed = 1;
    static System.Random s_Rng = new System.Random(1);

    public static int seed { get => s_Seed; set => s_Rng = new System.Random(s_Seed = value); }

    public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
    public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
}
