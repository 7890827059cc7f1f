/*
 * Runs the game without Unity's player for a set span of simulated seconds. Main sets an invariant
 * culture, points saves at a throwaway file unless PLAYERPREFS_PATH is already set, reads the
 * timed script into token arrays, snapshots every file under Resources.Root, registers the scenes
 * and loads the main menu. Its loop hands each due script entry to Apply before stepping a frame,
 * then lifts any key Apply pressed once that frame is done. At the end it prints one END summary,
 * removes the throwaway saves and writes the snapshot back, so map saves made during a run do not
 * outlast it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

// Does Unity's part: loads scene 0, runs frames, and feeds the timed input lines of a file (README lists them).
// Usage: dotnet run --project host -- [seconds=60] [input file]
public static class Program
{
    public static void Main(string[] args)
    {
        // Both the default for threads made later and this thread's culture are invariant, so
        // float.Parse reads "1.5" and ToString("0.0") writes a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // A run starts from clean saves unless PLAYERPREFS_PATH names a file to keep.
        string prefs = null;
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") == null)
        {
            // A GUID formatted with "N" (32 hex digits, no hyphens) gives each run its own file
            // name; prefs is non-null only in this case, which is what lets the end delete this
            // file and keep one the caller named.
            prefs = Path.Combine(Path.GetTempPath(), "host-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        }
        // The first argument is the run's length in simulated seconds, e.g. "30"; without it the
        // run lasts 60.
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 60f;
        List<string[]> input = new List<string[]>();
        if (args.Length > 1)
        {
            foreach (string line in File.ReadAllLines(args[1]))
            {
                // Everything after a '#' is a comment and blank results are dropped, so "2.5 click
                // PlayButton  # start" keeps "2.5 click PlayButton".
                string l = line.Split('#')[0].Trim();
                if (l.Length > 0)
                {
                    // A null separator array splits on any whitespace and RemoveEmptyEntries drops
                    // the gaps, giving tokens such as ["2.5", "click", "PlayButton"]: time, verb,
                    // then the verb's arguments for Apply.
                    input.Add(l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        // The maps a run saves (the "menu DynamicLoader Save Scene" line) are put back at its end.
        Dictionary<string, byte[]> maps = Directory.GetFiles(Resources.Root).ToDictionary(f => f, File.ReadAllBytes);
        // HasKey is passed as the predicate, so any one of the three purchase keys found in the
        // saves ends the run here, before a scene is registered or loaded.
        if (Array.Exists(s_PurchaseKeys, PlayerPrefs.HasKey))
        {
            Console.WriteLine("[host] saves refused: a purchase key is in them, and only a completed purchase writes it");
            return;
        }
        // Registration must come before the load: it names the layers, builds the shared prefabs
        // and gives each scene name the builder LoadLevel then runs.
        Scenes.RegisterAll();
        // The handler is static and counts each enemy death of the whole run, across scene loads,
        // for the END summary's kills value.
        Enemy.OnEnemyDead += () => s_Kills++;
        Application.LoadLevel("Main Menu");

        int next = 0;
        float t = 0f;
        KeyCode? release = null;
        while (t < seconds)
        {
            // Only the entry at next is tested, so the script must be in time order; every entry
            // due by now runs before the frame, several in one frame if they share a time. The
            // 0.0001 margin lets an entry at 0.1 fire in the frame where the summed float clock
            // reads 0.0999999 instead of one frame late.
            while (next < input.Count && float.Parse(input[next][0]) <= t + 0.0001f)
            {
                Apply(input[next++], ref release);
            }
            // One frame; the clock then advances by Engine.FrameTime, so a run lasts about seconds
            // / FrameTime frames.
            Engine.Step();
            t += Engine.FrameTime;
            // A "key" entry is therefore held down for exactly the one frame stepped after it.
            if (release != null)
            {
                Input.SetKey(release.Value, false);
                release = null;
            }
        }

        // Game.Instance is null when the run ends outside a stage, e.g. on the main menu; the
        // vehicle and progress fields then print "-".
        Game g = Game.Instance;
        Vehicle v = g != null ? g.m_PlayerVehicle : null;
        Console.WriteLine("END scene=" + Application.loadedLevelName
            + " screen=" + (ScreenTransitionController.Instance != null ? ScreenTransitionController.Instance.m_CurrentScreen.ToString() : "-")
            + " health=" + (v != null ? v.m_Health.ToString() : "-")
            + " x=" + (v != null ? v.transform.position.x.ToString("0.0") : "-")
            + " progress=" + (g != null ? g.GetLevelProgress().ToString("0.00") : "-")
            + " gears=" + PlayerPrefs.GetInt("GEARS", 0)
            + " lives=" + LivesManager.GetLives()
            + " kills=" + s_Kills + " streak=" + (KillStreak.Instance != null ? KillStreak.Instance.iKillStreak + "/" + KillStreak.Instance.m_KillStreakBadge.m_XText.text : "-")
            + " boss=" + (PlayerPrefs.HasKey("BOSS_HEALTH") ? PlayerPrefs.GetFloat("BOSS_HEALTH").ToString("0.00") : "-"));
        // Only the file this run created is deleted; a file named through PLAYERPREFS_PATH is
        // kept.
        if (prefs != null)
        {
            File.Delete(prefs);
        }
        // Each file captured at the start gets its original bytes back; a file first created
        // during the run is not in the snapshot and stays.
        foreach (KeyValuePair<string, byte[]> m in maps)
        {
            File.WriteAllBytes(m.Key, m.Value);
        }
    }

    static int s_Kills;
    // Only a completed purchase writes these saves.
    static readonly string[] s_PurchaseKeys = { "CHARGE_UNLIMITED", "DISABLED_ADS", "RECIPT_ID" };

    // Runs the context-menu item of that name ([ContextMenu]) on c, as the inspector does.
    public static void Menu(Component c, string item)
    {
        // GetMethods returns only public methods; the first whose ContextMenu attribute has
        // exactly this menuItem, e.g. "Save Scene", is invoked with no arguments, while methods
        // without the attribute compare as null through ?..
        Array.Find(c.GetType().GetMethods(), m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(c, null);
    }

    /// <summary>
    /// Carries out one script entry: e[0] is its time, e[1] the verb and the rest its arguments; a
    /// verb matching no case does nothing.
    /// </summary>
    static void Apply(string[] e, ref KeyCode? release)
    {
        switch (e[1])
        {
            // Only the first Selectable with this name that is active in the hierarchy and
            // interactable is used: a Toggle is flipped through isOn, any other is cast to Button
            // and its onClick run.
            case "click":
                foreach (UnityEngine.UI.Selectable b in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>())
                {
                    if (b.name == e[2] && b.gameObject.activeInHierarchy && b.interactable)
                    {
                        Debug.Log("[host] click " + e[2]);
                        if (b is UnityEngine.UI.Toggle t)
                        {
                            t.isOn = !t.isOn;
                            return;
                        }
                        ((UnityEngine.UI.Button)b).onClick.Invoke();
                        return;
                    }
                }
                // Reached only when no Selectable of that name was active and interactable.
                Debug.Log("[host] no active button " + e[2]);
                break;
            // Unlike click, every active PointerEnter with that name is run, with no interactable
            // check, the way the workshop slots react to hovering.
            case "hover":
                foreach (PointerEnter p in UnityEngine.Object.FindObjectsOfType<PointerEnter>())
                {
                    if (p.name == e[2] && p.gameObject.activeInHierarchy)
                    {
                        Debug.Log("[host] hover " + e[2]);
                        p.m_OnEnter.Invoke();
                    }
                }
                break;
            // Both move the mouse to (e[2], e[3]); only "down" also presses button 0, which stays
            // pressed through later moves until an "up" entry.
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
            // Changes nothing; slots lists SLOT_0 to SLOT_2, with -1 for an unset slot.
            case "state":
                Debug.Log("[host] state screen=" + (ScreenTransitionController.Instance != null ? ScreenTransitionController.Instance.m_CurrentScreen.ToString() : "-")
                    + " timeScale=" + Time.timeScale + " lives=" + LivesManager.GetLives() + " gears=" + PlayerPrefs.GetInt("GEARS", 0)
                    + " slots=" + string.Join(",", Enumerable.Range(0, 3).Select(n => PlayerPrefs.GetInt("SLOT_" + n, -1))));
                break;
            case "pref":
                // A script cannot set a purchase key; any other name is stored as an int, e.g.
                // "pref GEARS 500".
                if (Array.IndexOf(s_PurchaseKeys, e[2]) >= 0)
                {
                    Debug.Log("[host] pref " + e[2] + " refused: only a completed purchase writes it");
                    break;
                }
                PlayerPrefs.SetInt(e[2], int.Parse(e[3]));
                break;
            case "menu":
                // The component's class name is e[2] and the remaining tokens join back into the
                // menu item, so "menu DynamicLoader Save Scene" calls "Save Scene" on the first
                // enabled DynamicLoader.
                string item = string.Join(" ", e.Skip(3));
                MonoBehaviour c = Array.Find(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(), b => b.GetType().Name == e[2] && b.enabled);
                if (c == null)
                {
                    Debug.Log("[host] no active " + e[2]);
                    break;
                }
                // Write times taken before the call let the loop below report only files the item
                // touched; a file it creates has no entry, GetValueOrDefault gives the default
                // DateTime, and so it is reported too.
                Dictionary<string, DateTime> written = Directory.GetFiles(Resources.Root).ToDictionary(f => f, f => File.GetLastWriteTimeUtc(f));
                Menu(c, item);
                // GetComponentsInChildren includes the component's own object, so its own ID card,
                // if it has one, is listed with the children's ids and local positions.
                Debug.Log("[host] menu " + e[2] + " " + item + ", under it:" + string.Concat(c.GetComponentsInChildren<ObjectIDCard>().Select(o => " " + o.m_ObjectID + o.transform.localPosition)));
                foreach (string f in Directory.GetFiles(Resources.Root).Where(f => written.GetValueOrDefault(f) != File.GetLastWriteTimeUtc(f)))
                {
                    // Each written map is read as XML: every top-level element's ID child is cast
                    // back to its eObjectName and printed with its position text.
                    Debug.Log("[host] wrote Resources/" + Path.GetFileName(f) + ": " + string.Join(" ", XElement.Load(f).Elements().Select(o => (DynamicLoader.eObjectName)int.Parse(o.Element("ID").Value) + o.Element("position").Value)));
                }
                break;
            case "show":
                foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                {
                    // Names are searched from index 2 on, so one entry can show several objects;
                    // each prints its scale plus the values of whichever UI, audio and sprite
                    // components it has.
                    if (Array.IndexOf(e, t.name, 2) >= 0)
                    {
                        UnityEngine.UI.Selectable s = t.GetComponent<UnityEngine.UI.Selectable>();
                        UnityEngine.UI.Image i = t.GetComponent<UnityEngine.UI.Image>();
                        AudioSource a = t.GetComponent<AudioSource>();
                        UnityEngine.UI.Text x = t.GetComponent<UnityEngine.UI.Text>();
                        SpriteRenderer r = t.GetComponent<SpriteRenderer>();
                        Debug.Log("[host] show " + t.name + " scale=" + t.localScale + (s != null ? " interactable=" + s.interactable : "")
                            + (i != null ? " color=" + i.color + " sprite=" + (i.sprite != null ? i.sprite.name : "-") : "")
                            + (a != null ? " clip=" + (a.clip != null ? a.clip.name : "-") + " volume=" + a.volume.ToString("0.00") : "")
                            + (x != null ? " text=" + x.text : "") + (r != null ? " color=" + r.color : ""));
                    }
                }
                break;
            case "key":
                // The name must be a KeyCode member such as "Space"; setting release makes Main
                // lift the key after one frame.
                KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), e[2]);
                Input.SetKey(k, true);
                release = k;
                break;
        }
    }
}
