// Stand-in for Unity's player loop (engine is not rebuilt): the host and tests drive frames through it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    internal class InvokeEntry
    {
        public MonoBehaviour Owner;
        public string Name;
        public float Due, Rate;
    }

    internal static readonly List<GameObject> s_Objects = new List<GameObject>();
    internal static readonly List<(Object obj, float time)> s_PendingDestroys = new List<(Object, float)>();
    internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
    internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

    public static float FrameTime = 1f / 60f;
    public static readonly List<Exception> Exceptions = new List<Exception>();

    internal static event Action FrameStarted;
    internal static event Action<float> FixedStepped;
    internal static event Action Updated;

    internal static IEnumerable<GameObject> AllGameObjects => s_Objects.FindAll(go => !go.transform.root.gameObject.m_IsAsset);

    public static GameObject CreatePrefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name) { m_IsAsset = true };
        Array.ForEach(components, t => go.AddComponent(t));
        return go;
    }

    internal static void MakeAsset(GameObject go)
    {
        go.transform.SetParent(null, true);
        bool was = go.activeInHierarchy;
        go.m_IsAsset = true;
        if (was)
        {
            go.SetActiveInHierarchy(false);
        }
    }

    internal static void Report(Exception ex)
    {
        Exceptions.Add(ex);
        Debug.LogException(ex);
    }

    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 1e-6f; t += FrameTime)
        {
            Step();
        }
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            float now = Time.time + FrameTime * Time.timeScale;
            Input.NewFrame();
            FrameStarted?.Invoke();
            Broadcast("Start");
            // Fixed steps catch up with no cap, unlike Unity, where Time.maximumDeltaTime limits
            // how many run in one frame.
            while (Time.timeScale > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= now + 1e-5f)
            {
                Time.time = Time.s_FixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                FixedStepped?.Invoke(Time.fixedDeltaTime);
            }
            Time.time = now;
            Time.deltaTime = FrameTime * Time.timeScale;
            Broadcast("Start");
            Broadcast("Update");
            RunInvokes();
            s_Coroutines.FindAll(c => c.Ready).ForEach(c => c.Advance());
            Updated?.Invoke();
            Broadcast("LateUpdate");
            foreach ((Object obj, float time) d in s_PendingDestroys.FindAll(d => d.time <= now))
            {
                s_PendingDestroys.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
            Application.EndOfFrame();
        }
    }

    static void Broadcast(string message)
    {
        foreach (Component c in AllGameObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components).ToList())
        {
            if (c.m_Started != (message == "Start") && c.m_Awoken && !c.m_Destroyed && c.IsEnabled && c.gameObject.activeInHierarchy)
            {
                c.m_Started = true;
                Messages.Call(c, message);
            }
        }
    }

    static void RunInvokes()
    {
        foreach (InvokeEntry e in s_Invokes.Where(e => e.Due <= Time.time + 1e-5f).OrderBy(e => e.Due).ToList())
        {
            bool live = s_Invokes.Contains(e) && !Object.IsNull(e.Owner);
            if (e.Rate < 0f || !live)
            {
                s_Invokes.Remove(e);
            }
            e.Due += Math.Max(e.Rate, Time.deltaTime);
            if (live && !Messages.Send(e.Owner, e.Name, null))
            {
                Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
        }
    }

    public static void Reset()
    {
        s_Objects.FindAll(go => go.transform.m_Parent == null).ForEach(go => go.DestroyNow());
        s_Objects.Clear();
        s_PendingDestroys.Clear();
        s_Invokes.Clear();
        s_Coroutines.Clear();
        Exceptions.Clear();
        Time.ResetTime();
        Input.ResetState();
        Resources.s_Registered.Clear();
        Application.ResetScenes();
        PlayerPrefs.s_Data = null;
        Advertisements.Advertisement.Ready = false;
        Advertisements.Advertisement.NextResult = Advertisements.ShowResult.Failed;
        Unibill.Unibiller.Reset();
    }
}
