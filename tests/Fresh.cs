using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Id = DynamicLoader.eObjectName;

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

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    // Runs the onClick of the active button of that name, then a frame.
    protected static void Click(string name)
    {
        Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == name && b.interactable).onClick.Invoke();
        Engine.Step();
    }
}

/// <summary>
/// Tests that play the game's scenes as host/ builds them.
/// </summary>
public abstract class Played : Fresh
{
    // Enemies killed (Enemy.OnEnemyDead) since the test began.
    protected int m_Kills;

    protected Played()
    {
        Scenes.RegisterAll();
        Enemy.OnEnemyDead += Killed;
    }

    public override void Dispose()
    {
        Enemy.OnEnemyDead -= Killed;
        base.Dispose();
    }

    void Killed()
    {
        m_Kills++;
    }

    protected static Game Open(LevelSelect.eLevels world, int stage)
    {
        PlayerPrefs.SetInt("LevelLoad", (int)world);
        PlayerPrefs.SetInt("LevelIndex", stage);
        Application.LoadLevel(Scenes.Worlds[(int)world - 1]);
        Engine.Step(2);
        return Game.Instance;
    }

    // The stage's vehicle, made hard to wreck so a long fight can be watched.
    protected static Vehicle Sturdy(LevelSelect.eLevels world, int stage)
    {
        Vehicle auto = Open(world, stage).m_PlayerVehicle;
        auto.m_MaxHealth = auto.m_Health = 1000;
        return auto;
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

    // Holds the gun area (the whole view) at that screen point; moving it up aims the gun up.
    protected static void Hold(float y)
    {
        Input.SetMousePosition(new Vector3(900f, y, 0f));
        Input.SetMouseButton(0, true);
    }

    // What hurt the vehicle over that time or until the stage is over, and by how much, one entry per frame with hits.
    protected static List<(Id id, int damage)> Hits(Vehicle auto, float seconds)
    {
        List<(Id, int)> hits = new List<(Id, int)>();
        for (float t = 0f; t < seconds && !Game.Instance.m_GameOver; t += 0.05f)
        {
            int health = auto.m_Health;
            Run(0.05f);
            if (auto.m_Health < health)
            {
                hits.Add((auto.m_LastDamager, health - auto.m_Health));
            }
        }
        return hits;
    }
}
