/*
 * Loads the Main Menu and Town scenes and drives them with Click, Swipe and direct calls. The
 * tests cover credits, language, music, the workshop event, level select with its locks, emblems
 * and a saved stage, map save and load, spawner reset, pooled destruction, scenery, trigger-moved
 * decorations and effect helpers. PlayerPrefs set before a load choose what the menu shows, and
 * static fields changed by a test are put back in finally blocks because the engine is shared.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;
using Shown = ScreenTransitionController.eScreen;

public class MenuTests : Fresh
{
    static GameObject Find(string name)
    {
        // FindObjectsOfType only returns active objects, so a null result also means the object is
        // hidden.
        Transform t = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(x => x.name == name);
        return t != null ? t.gameObject : null;
    }

    static Button Btn(string name)
    {
        return Find(name).GetComponent<Button>();
    }

    /// <summary>
    /// This is one drag in three frames: press at fromX, move to toX, release; all at height 300.
    /// </summary>
    static void Swipe(float fromX, float toX)
    {
        Input.SetMousePosition(new Vector3(fromX, 300f, 0f));
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMousePosition(new Vector3(toX, 300f, 0f));
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    static void Menu()
    {
        Scenes.RegisterAll();
        Application.LoadLevel("Main Menu");
        // Half a second lets the menu finish its opening transition.
        Engine.Run(0.5f);
    }

    static Shown Current => ScreenTransitionController.Instance.m_CurrentScreen;

    [Fact]
    public void MainMenuShowsCreditsLanguageAndLevelSelectWithLockedStagesAndEmblem()
    {
        PlayerPrefs.SetInt("LEVEL_TOWN_1_UNLOCKED", 1);
        PlayerPrefs.SetInt("LEVEL_TOWN_Complete", 1);
        PlayerPrefs.SetInt("LEVEL_OCEAN_0_UNLOCKED", 1);
        Menu();
        Assert.Equal(Shown.MAIN_MENU, Current);

        Click("CreditsButton");
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Click("FacebookButton");
        Click("SiteButton");
        Console.SetOut(console);
        // The opened links only appear as console lines, so stdout is captured, and exactly two
        // lines starting "Application.OpenURL: http" are expected.
        Assert.Equal(2, log.ToString().Split("Application.OpenURL: http").Length - 1);
        Click("CloseButton");
        Engine.Run(1f);
        Assert.Equal(Shown.MAIN_MENU, Current);
        // Once closed, the credits screen is no longer active.
        Assert.Null(Find("CreditsScreen"));

        Click("SettingsButton");
        Click("TamilButton");
        Assert.Equal("Tamil", Find("SettingsTitle").GetComponent<Image>().sprite.name);
        // The language choice is sent as an analytics event with the language key.
        Assert.Equal("LANGUAGE_TAMIL", Analytics.Events.Last(e => e.Key == "Language").Value["Language Used"]);
        Click("SettingsBackButton");

        Click("PlayButton");
        Engine.Run(1f);
        Assert.Equal(Shown.LEVEL_SELECT, Current);
        Assert.NotNull(Find("TownGlow"));
        Assert.Null(Find("OceanGlow"));
        // Town2 is open because of the LEVEL_TOWN_1_UNLOCKED pref (index 1); Town3 is locked and
        // greyed to red 0.3.
        Assert.True(Btn("Town2").interactable);
        Assert.False(Btn("Town3").interactable);
        Assert.Equal(0.3f, Btn("Town3").image.color.r, 3);
        // Town's emblem is fully visible because of LEVEL_TOWN_Complete; Ocean's is hidden.
        Assert.Equal(1f, Find("TownEmblem").GetComponent<Image>().color.a);
        Assert.Equal(0f, Find("OceanEmblem").GetComponent<Image>().color.a);

        // Dragging 400 px to the left scrolls one world on, which moves the content to
        // −m_WorldSpacing.
        Swipe(900f, 500f);
        Engine.Run(1f);
        Assert.NotNull(Find("OceanGlow"));
        Assert.Null(Find("TownGlow"));
        Assert.Equal(-LevelSelect.Instance.m_WorldSpacing, LevelSelect.Instance.m_ScrollContent.localPosition.x, 0);
        Assert.False(Btn("Ocean2").interactable);
        Click("Ocean1");
        Engine.Step();
        Assert.Equal("Loading", Application.loadedLevelName);
        // The Ocean1 button stores the world and stage index 0, then loads the Loading scene.
        Assert.Equal((int)LevelSelect.eLevels.LEVEL_OCEAN, PlayerPrefs.GetInt("LevelLoad"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelIndex"));
    }

    [Fact]
    public void UnlockAllLevelsMakesALockedStagePlayable()
    {
        Menu();
        // The flag is static, so it is cleared in finally; left set, it would unlock levels in the
        // tests that follow.
        LevelSelect.m_UnlockAllLevels = true;
        try
        {
            Click("PlayButton");
            Engine.Run(0.5f);
            // The unlock check itself still says locked; only the button ignores it.
            Assert.False(LevelSelect.Instance.isLevelUnlocked(LevelSelect.eLevels.LEVEL_TOWN, 2));
            Click("Town3");
            Engine.Step();
            Assert.Equal("Loading", Application.loadedLevelName);
            Assert.Equal(2, PlayerPrefs.GetInt("LevelIndex"));
        }
        finally
        {
            LevelSelect.m_UnlockAllLevels = false;
        }
    }

    [Fact]
    public void ShowLevelSelectOpensItOnceCentredOnTheSavedStage()
    {
        PlayerPrefs.SetInt("ShowLevelSelect", 1);
        PlayerPrefs.SetInt("LevelLoad", (int)LevelSelect.eLevels.LEVEL_OCEAN);
        PlayerPrefs.SetInt("LevelIndex", 3);
        Menu();
        Engine.Run(1f);
        LevelSelect select = LevelSelect.Instance;
        Assert.Equal(Shown.LEVEL_SELECT, Current);
        // The pref is a one-shot: the menu clears it after use, so the next load shows the main
        // menu.
        Assert.Equal(0, PlayerPrefs.GetInt("ShowLevelSelect", 0));
        Assert.Equal(1, select.m_CurrentWorld);
        LevelBase.ConnectionDefine stage = select.m_Levels[1].m_ConnectionDefines[3];
        // Ocean is world 1, so the view is centred on world spacing plus the button offset of
        // stage 3, and the flag marks that button.
        Assert.Equal(-(select.m_WorldSpacing + stage.m_LevelButtonViewPosition), select.m_ScrollContent.localPosition.x, 1);
        Assert.Equal(stage.m_LevelButton.transform.position, select.m_Levels[1].m_LevelSelectFlag.transform.position);

        Application.LoadLevel("Main Menu");
        Engine.Run(0.5f);
        Assert.Equal(Shown.MAIN_MENU, Current);
    }

    [Fact]
    public void MusicFadesToAnotherTrackAndTheWorkshopHearsTheMenu()
    {
        Menu();
        AudioSource music = UnityEngine.Object.FindObjectOfType<BGM>().m_AudioSource;
        Click("SettingsButton");
        Click("MusicButton");
        Engine.Run(0.3f);
        // About 0.3 s in, the fade is mid-way; after another second the new track plays at 0.7.
        Assert.InRange(music.volume, 0.05f, 0.65f);
        Engine.Run(1f);
        Assert.Equal(0.7f, music.volume, 2);
        Assert.True(music.isPlaying);
        Click("SettingsBackButton");

        bool heard = false;
        // Raised while the workshop is enabled, so its OnEnable subscription hears it.
        MainMenuController.KaakaMuttai listener = () => heard = CraftingLab.Instance != null && CraftingLab.Instance.isActiveAndEnabled;
        MainMenuController.OnKaakaMuttai += listener;
        try
        {
            Click("WorkshopButton");
            Assert.True(heard);
        }
        finally
        {
            MainMenuController.OnKaakaMuttai -= listener;
        }
    }

    [Fact]
    public void EditedMapSavesAndLoadsBackTheSameObjectsShiftedToTheStageStart()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Invariant culture keeps decimal points in the XML the same everywhere, and
        // Resources.Root is moved to a temp folder so that the save does not touch shipped maps.
        string root = Resources.Root, temp = Path.Combine(Path.GetTempPath(), "map-" + Guid.NewGuid().ToString("N"));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Scenes.RegisterAll();
            Application.LoadLevel("Town");
            Engine.Step(2);
            Resources.Root = Path.Combine(temp, "Resources");
            Directory.CreateDirectory(Resources.Root);
            DynamicLoader loader = DynamicLoader.Instance;
            loader.m_MapName = "Edited";
            // The plant keeps its rotation, scale and level 3, so the reload can be compared field
            // by field.
            loader.SpawnObject(DynamicLoader.eObjectName.O_PLANT, new Vector3(1030.25f, 1.75f, 0f), Quaternion.Euler(0f, 0f, 180f), new Vector3(2f, 2f, 1f), 3, loader.transform, 0f, true);
            loader.SpawnObject(DynamicLoader.eObjectName.O_BREAKABLE_CRATE, new Vector3(1150.2f, -0.5f, 0f), Quaternion.Euler(0f, 0f, 30f), Vector3.one, -1, loader.transform, 0f, true);
            loader.SpawnObject(DynamicLoader.eObjectName.O_RAT, new Vector3(30f, 0f, 0f), Quaternion.identity, Vector3.one, 0, loader.transform, 0f, true);
            // The OSA boss cannot be placed this way: SpawnObject returns null.
            Assert.Null(loader.SpawnObject(DynamicLoader.eObjectName.O_BOSS_OSA, Vector3.zero, Quaternion.identity, Vector3.one, 0, loader.transform, 0f, true));

            Program.Menu(loader, "Save Scene");
            Assert.True(File.Exists(Path.Combine(Resources.Root, "Edited.xml")));
            Program.Menu(loader, "Delete All");
            Assert.Empty(loader.GetComponentsInChildren<ObjectIDCard>());

            // Loading at index 1 moves objects back by 900: 1030.25 becomes 130.25, and 1150.2
            // becomes 250.2.
            loader.m_CurrentLoadIndex = 1;
            Program.Menu(loader, "Load Scene");
            ObjectIDCard[] cards = loader.GetComponentsInChildren<ObjectIDCard>();
            // Only the plant and the crate come back; the rat spawned at x 30 is not among the
            // loaded objects.
            Assert.Equal(new[] { DynamicLoader.eObjectName.O_PLANT, DynamicLoader.eObjectName.O_BREAKABLE_CRATE }, cards.Select(c => c.m_ObjectID));
            Transform plant = cards[0].transform, crate = cards[1].transform;
            Assert.Equal(new Vector3(130.25f, 1.75f, 0f), plant.localPosition);
            Assert.Equal(180f, plant.localEulerAngles.z, 2);
            Assert.Equal(new Vector3(2f, 2f, 1f), plant.localScale);
            Assert.Equal(3, plant.GetComponent<Enemy>().m_CurrentLevel);
            Assert.Equal(250.2f, crate.localPosition.x, 3);
            Assert.Equal(-0.5f, crate.localPosition.y, 3);
            Assert.Equal(30f, crate.localEulerAngles.z, 2);
        }
        finally
        {
            Resources.Root = root;
            CultureInfo.CurrentCulture = culture;
            Directory.Delete(temp, true);
        }
    }

    [Fact]
    public void ResetRearmsTheSpawnersAndDestroyAllEmptiesThePools()
    {
        Scenes.RegisterAll();
        Application.LoadLevel("Town");
        Engine.Step(2);
        // Putting the vehicle at x 150 lets at least one spawner trigger within two frames.
        Game.Instance.m_PlayerVehicle.transform.position = new Vector3(150f, -1f, 0f);
        Engine.Step(2);
        DynamicLoader loader = DynamicLoader.Instance;
        ObjectSpawner[] spawners = loader.GetComponentsInChildren<ObjectSpawner>();
        Assert.Contains(spawners, s => s.m_Activated);
        loader.Reset();
        Assert.DoesNotContain(spawners, s => s.m_Activated);

        GameObject pooled = loader.m_ObjectDirectory[0].m_ObjectInstances[0];
        loader.DestroyAll();
        Assert.All(loader.m_ObjectDirectory, d => Assert.Empty(d.m_ObjectInstances));
        Engine.Step();
        // Unity destroys an object at the end of the frame, and its overloaded == reports null
        // only after that.
        Assert.True(pooled == null);
    }

    static Vehicle Stage()
    {
        Scenes.RegisterAll();
        Application.LoadLevel("Town");
        Engine.Step(2);
        return Game.Instance.m_PlayerVehicle;
    }

    [Fact]
    public void SceneryAndScreenHelpersRunInAStage()
    {
        Vehicle auto = Stage();
        Camera cam = Camera.main;
        // The zoomed-out size runs from 11 at aspect 1.3 to 9 at aspect 1.8; with the pointer up
        // the view is 2 smaller, and held it is the full size.
        float fitted = Mathf.Lerp(9f, 11f, 1f - (cam.aspect - 1.3f) / 0.5f);
        Vector3 castle = Find("Castle").transform.position, cloud = Find("Cloud").transform.position, plane = Find("Plane").transform.position;
        Engine.Run(2f);
        Assert.Empty(Engine.Exceptions);
        // The camera leads the vehicle by 5 to 8 units.
        Assert.InRange(cam.transform.position.x - auto.transform.position.x, 5f, 8f);
        Assert.Equal(fitted - 2f, cam.orthographicSize, 1);
        Assert.Equal(-2f, Find("Scope").transform.localPosition.y, 1);
        Input.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.Equal(fitted, cam.orthographicSize, 1);
        Input.SetMouseButton(0, false);

        Assert.NotEqual(castle.y, Find("Castle").transform.position.y);
        Assert.NotEqual(cloud.y, Find("Cloud").transform.position.y);
        Assert.True(Find("Plane").transform.position.x < plane.x);
        Assert.NotEqual(0f, Find("GiantWheel").transform.eulerAngles.z);
        Assert.True(Find("Boat").GetComponent<Rigidbody2D>().velocity.x < 0f);
        Assert.NotEqual(Vector2.zero, Find("Waterfall").GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
        Assert.Equal(Vector3.zero, auto.GetComponentInChildren<HealthGlow>().transform.localScale);
        Assert.Equal(new Vector3(0.04f, 0.79f, 0f), auto.m_AutoTop.GetComponent<PositionResetter>().m_InitialPosition);
        Vector3 sun = cam.WorldToScreenPoint(Find("Sun").transform.position);
        // The sun is kept at 90% of the screen width.
        Assert.Equal(0.9f * Screen.width, sun.x, 0);
        Find("Sign").transform.ScreenPlacement(ScreenPosition.UpperRight, cam);
        // ScreenPlacement with UpperRight puts the sign on the right screen edge.
        Assert.Equal(Screen.width, cam.WorldToScreenPoint(Find("Sign").transform.position).x, 0);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Glow is reached only through SendMessage by name; the counter shows how many times it was
    /// called.
    /// </summary>
    class GlowCounter : MonoBehaviour
    {
        public int m_Calls;

        void Glow()
        {
            m_Calls++;
        }
    }

    [Fact]
    public void PassingTriggersMovesTheMainDecorationsAndCallsTheLampOnce()
    {
        Vehicle auto = Stage();
        GlowCounter lamp = Find("Lamp").AddComponent<GlowCounter>();
        Assert.Null(Find("CatSpot"));
        Assert.Equal(new Vector3(-50f, 0f, 0f), Find("Cat").transform.position);
        // Two passes through x 110–145 show that the decorations move to fixed places and that the
        // lamp is still called once.
        for (int pass = 0; pass < 2; pass++)
        {
            for (float x = 110f; x < 146f; x += 1f)
            {
                auto.transform.position = new Vector3(x, -1f, 0f);
                Engine.Step();
            }
        }
        Assert.Equal(new Vector3(125f, 0f, 0f), Find("Cat").transform.position);
        Assert.Equal(new Vector3(150f, 0f, 0f), Find("Fence").transform.position);
        Assert.Equal(1, lamp.m_Calls);
    }

    /// <summary>
    /// A non-looping burst of 0.5 s ends well inside the 1.5 s run, so the helpers can see it
    /// finish.
    /// </summary>
    static ParticleSystem Burst(string name)
    {
        ParticleSystem ps = new GameObject(name).AddComponent<ParticleSystem>();
        ps.loop = false;
        ps.duration = ps.startLifetime = 0.5f;
        return ps;
    }

    [Fact]
    public void EffectHelpersEndTheirEffectsAndTheKitsButtonsAct()
    {
        Menu();
        GameObject cfx = Burst("Cfx").gameObject.AddComponent<CFX_AutoDestructShuriken>().gameObject;
        CFX_AutoDestructShuriken cfxKeep = Burst("CfxKeep").gameObject.AddComponent<CFX_AutoDestructShuriken>();
        cfxKeep.OnlyDeactivate = true;
        GameObject wfx = Burst("Wfx").gameObject.AddComponent<WFX_AutoDestructShuriken>().gameObject;
        WFX_AutoDestructShuriken wfxKeep = Burst("WfxKeep").gameObject.AddComponent<WFX_AutoDestructShuriken>();
        wfxKeep.OnlyDeactivate = true;
        ParticleSystemRenderer particles = new GameObject("Billboard").AddComponent<ParticleSystemRenderer>();
        Mesh quad = particles.mesh = new Mesh { vertices = new[] { Vector3.right, Vector3.up } };
        particles.gameObject.AddComponent<WFX_ParticleMeshBillboard>();
        Engine.Run(1.5f);
        // Without OnlyDeactivate, the finished effect's object is destroyed; with it, the object
        // is only hidden.
        Assert.True(cfx == null);
        Assert.False(cfxKeep.gameObject.activeSelf);
        Assert.True(wfx == null);
        Assert.False(wfxKeep.gameObject.activeSelf);
        // The billboard replaces the renderer's mesh with a new mesh that has the same vertices.
        Assert.NotSame(quad, particles.mesh);
        Assert.Equal(quad.vertices, particles.mesh.vertices);

        GlowCounter receiver = new GameObject("Receiver").AddComponent<GlowCounter>();
        GameObject send = new GameObject("Send");
        send.AddComponent<Button>();
        send.AddComponent<SASendMessageOnClick>().Reciver = receiver.gameObject;
        send.GetComponent<SASendMessageOnClick>().MethodName = "Glow";
        send.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, receiver.m_Calls);

        GameObject back = new GameObject("Back");
        back.AddComponent<Renderer>();
        back.AddComponent<Collider>();
        back.AddComponent<SA_BackButton>();
        try
        {
            Engine.Step(2);
            // The back button's renderer is off in the first scene, then turns on after another
            // scene is loaded.
            Assert.False(back.GetComponent<Renderer>().enabled);
            PlayerPrefs.SetInt("LevelLoad", (int)LevelSelect.eLevels.LEVEL_TOWN);
            Application.LoadLevel("Loading");
            Engine.Step(2);
            Assert.True(back.GetComponent<Renderer>().enabled);
            back.SendMessage("OnMouseUpAsButton");
            Engine.Step();
            // Clicking back from Loading returns to the Main Menu.
            Assert.Equal("Main Menu", Application.loadedLevelName);
        }
        finally
        {
            // firstLevel is static and set while the button runs, so it is cleared for later
            // tests.
            SA_BackButton.firstLevel = string.Empty;
        }
        Assert.Empty(Engine.Exceptions);
    }
}
