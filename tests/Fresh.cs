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
