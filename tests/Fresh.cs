using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with its own PlayerPrefs file.
/// </summary>
public abstract class Fresh : IDisposable
{
    protected Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}

/// <summary>
/// Tests that play the game's scenes as host/ builds them.
/// </summary>
public abstract class Played : Fresh
{
    protected Played()
    {
        Scenes.RegisterAll();
    }

    protected static Game Open(LevelSelect.eLevels world, int stage)
    {
        PlayerPrefs.SetInt("LevelLoad", (int)world);
        PlayerPrefs.SetInt("LevelIndex", stage);
        Application.LoadLevel(Scenes.Worlds[(int)world - 1]);
        Engine.Step(2);
        return Game.Instance;
    }

    // Frames of 50 ms keep the long runs short.
    protected static void Run(float seconds)
    {
        Engine.FrameTime = 0.05f;
        try
        {
            Engine.Run(seconds);
        }
        finally
        {
            Engine.FrameTime = 1f / 60f;
        }
    }
}
