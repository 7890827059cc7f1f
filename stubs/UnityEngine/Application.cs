// Stand-in for Unity's Application (engine is not rebuilt): scenes are builders the host registers by name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Application
{
    static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
    static int s_Pending = -1;
    static AsyncOperation s_Async;
    static int s_AsyncScene = -1;

    public static string loadedLevelName { get; private set; } = "";
    public static string dataPath => Path.GetDirectoryName(Resources.Root);

    public static void RegisterScene(string name, Action builder)
    {
        s_Scenes.RemoveAll(s => s.name == name);
        s_Scenes.Add((name, builder));
    }

    static int IndexOf(string name)
    {
        int i = s_Scenes.FindIndex(s => s.name == name);
        if (i < 0)
        {
            Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }
        return i;
    }

    public static void LoadLevel(string name) => LoadLevel(IndexOf(name));

    public static void LoadLevel(int index)
    {
        if (index >= 0 && index < s_Scenes.Count)
        {
            s_Pending = index;
        }
    }

    public static AsyncOperation LoadLevelAsync(string name)
    {
        s_Async = new AsyncOperation();
        s_AsyncScene = IndexOf(name);
        return s_Async;
    }

    /// <summary>
    /// Only logs here, whereas Unity opens the address in the browser.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

    internal static void EndOfFrame()
    {
        // Progress jumps to 0.9 at one frame end and the scene builds at the next, holding at 0.9
        // while allowSceneActivation is false; no real load time passes.
        if (s_Async != null && s_AsyncScene >= 0 && (s_Async.progress < 0.9f || !s_Async.allowSceneActivation))
        {
            s_Async.progress = 0.9f;
        }
        else if (s_Async != null && s_AsyncScene >= 0)
        {
            (s_Async.progress, s_Async.isDone, s_Pending, s_Async) = (1f, true, s_AsyncScene, null);
        }
        if (s_Pending >= 0)
        {
            int index = s_Pending;
            s_Pending = -1;
            new List<GameObject>(Engine.AllGameObjects).FindAll(go => go.transform.parent == null && !go.m_DontDestroy).ForEach(go => go.DestroyNow());
            Engine.s_PendingDestroys.RemoveAll(d => Object.IsNull(d.obj));
            loadedLevelName = s_Scenes[index].name;
            s_Scenes[index].build();
        }
    }

    internal static void ResetScenes()
    {
        s_Scenes.Clear();
        s_Pending = s_AsyncScene = -1;
        s_Async = null;
        loadedLevelName = "";
    }
}
