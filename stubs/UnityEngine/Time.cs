// Stand-in for Unity's Time (engine is not rebuilt): clock advanced by Engine.Step.
namespace UnityEngine;

public static class Time
{
    internal static float s_FixedTime;

    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float unscaledTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;

    internal static void ResetTime()
    {
        time = deltaTime = unscaledTime = unscaledDeltaTime = s_FixedTime = 0f;
        frameCount = 0;
        fixedDeltaTime = 0.02f;
        timeScale = 1f;
    }
}
