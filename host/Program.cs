using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Does Unity's part: loads scene 0, runs frames, and feeds the timed input lines of a file
// ("1.5 click PlayButton", "2 down 640 200", "2.1 move 640 320", "2.4 up", "3 key Escape").
// Usage: dotnet run --project host -- [seconds=60] [input file]
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // A run starts from clean saves unless PLAYERPREFS_PATH names a file to keep.
        string prefs = null;
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") == null)
        {
            prefs = Path.Combine(Path.GetTempPath(), "host-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        }
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 60f;
        List<string[]> input = new List<string[]>();
        if (args.Length > 1)
        {
            foreach (string line in File.ReadAllLines(args[1]))
            {
                string l = line.Split('#')[0].Trim();
                if (l.Length > 0)
                {
                    input.Add(l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        Scenes.RegisterAll();
        Application.LoadLevel("Main Menu");

        int next = 0;
        float t = 0f;
        KeyCode? release = null;
        while (t < seconds)
        {
            while (next < input.Count && float.Parse(input[next][0]) <= t + 0.0001f)
            {
                Apply(input[next++], ref release);
            }
            Engine.Step();
            t += Engine.FrameTime;
            if (release != null)
            {
                Input.SetKey(release.Value, false);
                release = null;
            }
        }

        Game g = Game.Instance;
        Vehicle v = g != null ? g.m_PlayerVehicle : null;
        Console.WriteLine("END scene=" + Application.loadedLevelName
            + " screen=" + (ScreenTransitionController.Instance != null ? ScreenTransitionController.Instance.m_CurrentScreen.ToString() : "-")
            + " health=" + (v != null ? v.m_Health.ToString() : "-")
            + " x=" + (v != null ? v.transform.position.x.ToString("0.0") : "-")
            + " progress=" + (g != null ? g.GetLevelProgress().ToString("0.00") : "-")
            + " gears=" + PlayerPrefs.GetInt("GEARS", 0)
            + " lives=" + LivesManager.GetLives());
        if (prefs != null)
        {
            File.Delete(prefs);
        }
    }

    static void Apply(string[] e, ref KeyCode? release)
    {
        switch (e[1])
        {
            case "click":
                foreach (UnityEngine.UI.Button b in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
                {
                    if (b.name == e[2] && b.gameObject.activeInHierarchy && b.interactable)
                    {
                        Debug.Log("[host] click " + e[2]);
                        b.onClick.Invoke();
                        return;
                    }
                }
                Debug.Log("[host] no active button " + e[2]);
                break;
            case "down":
            case "move":
                Input.SetMousePosition(new Vector3(float.Parse(e[2]), float.Parse(e[3]), 0f));
                if (e[1] == "down")
                {
                    Input.SetMouseButton(0, true);
                }
                break;
            case "up":
                Input.SetMouseButton(0, false);
                break;
            case "key":
                KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), e[2]);
                Input.SetKey(k, true);
                release = k;
                break;
        }
    }
}
