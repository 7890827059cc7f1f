/*
 * Tests that drive real stage scenes frame by frame through Open, Run, Click and Engine.Step, then
 * check level progress, the HUD, spawner activation, unlock keys in PlayerPrefs, the next-stage
 * path through level select and loading, map parsing and singleton copies. The tests share
 * PlayerPrefs and the static Instance singletons, so each one sets the keys it reads before it
 * opens a scene. Most tests end by asserting that Engine.Exceptions stayed empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class StartTests : Played
{
    [Fact]
    public void TownStageOnePlayedFromItsStartReachesLevelCompleteAndUnlocksStageTwo()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        Vehicle auto = game.m_PlayerVehicle;
        ObjectSpawner[] spawners = DynamicLoader.Instance.GetComponentsInChildren<ObjectSpawner>();
        Assert.NotEmpty(spawners);
        // Every spawner must lie strictly inside 100 to 300 on x, so none sits on a stage bound.
        Assert.All(spawners, s => Assert.InRange(s.transform.position.x, 100.01f, 299.99f));

        Run(10f);
        GUIController gui = GUIController.Instance;
        float x = auto.transform.position.x;
        Assert.InRange(game.GetLevelProgress(), 0.3f, 0.7f);
        // The percent text may trail the live progress by up to 3 points but never run ahead of
        // it. For example, a progress of 0.52 allows any value from 49 to 52.
        Assert.InRange(int.Parse(gui.m_ProgressText.text.TrimEnd('%')), game.GetLevelProgress() * 100f - 3f, game.GetLevelProgress() * 100f);
        // The bar follows the same rule on a 0 to 1 scale: a 0.03 slack below the progress and
        // none above it.
        Assert.InRange(gui.m_MainProgressBar.fillAmount, game.GetLevelProgress() - 0.03f, game.GetLevelProgress());
        Assert.Equal("100", HealthBar.Instance.m_HealthText.text);
        Assert.True(gui.m_GUI.activeInHierarchy);
        Assert.Equal(Vector3.one, gui.m_HealthBar.localScale);
        Assert.Equal(Vector3.one, gui.m_LevelProgressBar.localScale);
        // The camera stays ahead of the vehicle by 4 to 10 units.
        Assert.InRange(Camera.main.transform.position.x - x, 4f, 10f);
        // A spawner checks before the vehicle moves in its frame, so it may lag half a unit behind.
        Assert.All(spawners, s => Assert.True(s.m_Activated ? s.transform.position.x - x <= s.m_SpawnDistance : s.transform.position.x - x > s.m_SpawnDistance - 1f));
        // Requiring both an active and an inactive spawner shows that activation depends on
        // distance and is not all-or-nothing at this point of the run.
        Assert.Contains(spawners, s => s.m_Activated);
        Assert.Contains(spawners, s => !s.m_Activated);

        // After 25 seconds in all, stage 0 has finished. The unlock key uses index 1, the second
        // stage.
        Run(15f);
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_COMPLETE, ScreenTransitionController.Instance.m_CurrentScreen);
        Assert.Equal(1f, game.GetLevelProgress());
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_TOWN_1_UNLOCKED"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(LevelSelect.eLevels.LEVEL_TOWN, 0, "Town2", "Town", 1)]
    [InlineData(LevelSelect.eLevels.LEVEL_TOWN, 7, "Ocean1", "Ocean", 0)]
    public void NextGoesThroughLevelSelectAndLoadingToTheNextStage(LevelSelect.eLevels world, int stage, string button, string scene, int next)
    {
        // The second case completes stage 7, the last Town stage, and leads to Ocean stage index
        // 0, so the next world comes after it.
        Open(world, stage).MoveComplete();
        Run(2.5f);
        Click("NextButton");
        Run(0.5f);
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_SELECT, ScreenTransitionController.Instance.m_CurrentScreen);
        // LevelLoad is 1-based, which is why 1 is subtracted to index Scenes.Worlds.
        Assert.Equal(scene, Scenes.Worlds[PlayerPrefs.GetInt("LevelLoad") - 1]);
        Assert.Equal(next, PlayerPrefs.GetInt("LevelIndex"));
        Click(button);
        // Two frames after the stage button is clicked, the Loading scene is current. The next
        // click on the loading screen then opens the target scene.
        Engine.Step(2);
        Assert.Equal("Loading", Application.loadedLevelName);
        Run(5.2f);
        Click("NextButton");
        Run(2.2f);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(next, Game.Instance.m_CurrentLevelIndex);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProgressRunsFromTheVehicleStartToTheStageLengthPast100()
    {
        PlayerPrefs.SetInt("LevelLoad", 1);
        PlayerPrefs.SetInt("LevelIndex", 3);
        Application.LoadLevel("Town");
        Engine.Step();
        // Entry 3 matches the LevelIndex of 3 set above. It is changed between the two frames so
        // the new end value is in place before the stage uses it.
        PartInfo.Instance.m_InfoDefines[3].m_EndPosition = 3400f;
        Engine.Step();
        Game game = Game.Instance;
        Transform auto = game.m_PlayerVehicle.transform;

        // At spawn the progress is 0. Moving the vehicle before its start, to x = 50, also reads
        // 0, and moving it past the end, to x = 900, stays at 1, so progress is clamped to 0..1.
        Assert.Equal(0f, game.GetLevelProgress());
        auto.position = new Vector3(295f, -1f, 0f);
        Assert.Equal(0.5f, game.GetLevelProgress(), 3);
        auto.position = new Vector3(500f, -1f, 0f);
        Assert.Equal(1f, game.GetLevelProgress(), 3);
        auto.position = new Vector3(900f, -1f, 0f);
        Assert.Equal(1f, game.GetLevelProgress());
        auto.position = new Vector3(50f, -1f, 0f);
        Assert.Equal(0f, game.GetLevelProgress());
    }

    [Fact]
    public void TheHudShowsDamageTakenExceptOnTheFirstStage()
    {
        // On stage 0 a 20-damage hit leaves the health text at 100.
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0).CollidedWithPlayer(20, DynamicLoader.eObjectName.O_WOOD_BLOCKADE);
        Assert.Equal("100", HealthBar.Instance.m_HealthText.text);

        Vehicle auto = Open(LevelSelect.eLevels.LEVEL_TOWN, 1).m_PlayerVehicle;
        Game.Instance.CollidedWithPlayer(20, DynamicLoader.eObjectName.O_WOOD_BLOCKADE);
        // On stage 1 the same hit lowers health, and the text and bar follow it. For example,
        // health 80 shows "80" and a fill of 0.8.
        Assert.InRange(auto.m_Health, 1, 99);
        Assert.Equal(auto.m_Health.ToString(), HealthBar.Instance.m_HealthText.text);
        Assert.Equal(auto.m_Health / 100f, HealthBar.Instance.m_Bar.fillAmount, 3);
    }

    [Fact]
    public void CompletingAStageUnlocksTheNextAndTheBossStageCompletesTheWorld()
    {
        // Finishing stage 2 unlocks only stage 3, and the emblem stays off until stage 7, the boss
        // stage, is done.
        Open(LevelSelect.eLevels.LEVEL_TOWN, 2).MoveComplete();
        Assert.True(Unlocked(LevelSelect.eLevels.LEVEL_TOWN, 3));
        Assert.False(Unlocked(LevelSelect.eLevels.LEVEL_TOWN, 4));
        Assert.False(Emblem(LevelSelect.eLevels.LEVEL_TOWN));

        Open(LevelSelect.eLevels.LEVEL_TOWN, 7).MoveComplete();
        Assert.True(Emblem(LevelSelect.eLevels.LEVEL_TOWN));
        Assert.True(Unlocked(LevelSelect.eLevels.LEVEL_OCEAN, 0));

        Open(LevelSelect.eLevels.LEVEL_SKY, 7).MoveComplete();
        Assert.True(Emblem(LevelSelect.eLevels.LEVEL_SKY));
        // Finishing the Sky boss stage creates no key named "6_0_UNLOCKED".
        Assert.False(PlayerPrefs.HasKey("6_0_UNLOCKED"));
    }

    // The stage lights on the pause menu.
    static bool Unlocked(LevelSelect.eLevels world, int stage)
    {
        // The check goes through the pause menu screen, so the unlock state is read as that screen
        // reads it.
        return ((PauseMenu)ScreenTransitionController.Instance.GetScreen(ScreenTransitionController.eScreen.PAUSE_MENU)).isLevelUnlocked(world, stage);
    }

    // The world's emblem on a level select button shows once the world is complete.
    static bool Emblem(LevelSelect.eLevels world)
    {
        LevelButton button = new GameObject("LevelButton").AddComponent<LevelButton>();
        button.m_LevelName = world;
        button.m_Emblem = new GameObject("Emblem").AddComponent<Image>().gameObject.AddComponent<ColorBlender>();
        // The alpha starts at 0.5. The check only passes if three frames raise it to exactly 1.
        button.m_Emblem.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        Engine.Step(3);
        return button.m_Emblem.GetComponent<Image>().color.a == 1f;
    }

    // A map of plants (id 0) at these x.
    static string Map(params string[] xs)
    {
        // Each entry uses ID 0, y 2.0, an identity rotation and a unit scale, so only x differs
        // between entries.
        return "<ObjectIDs>" + string.Concat(xs.Select(x => "<ObjectID><ID>0</ID><position>(" + x + ", 2.0, 0.0)</position>"
            + "<rotation>(0.0, 0.0, 0.0, 1.0)</rotation><scale>(1.0, 1.0, 1.0)</scale><level>0</level></ObjectID>")) + "</ObjectIDs>";
    }

    [Fact]
    public void ReadMapShiftsTheStageToStartAt100AndSkipsObjectsOnItsBounds()
    {
        Resources.Register("TestMap", new TextAsset(Map("1000.0", "1000.5", "1150.0", "1200.0", "2000.0")));
        DynamicLoader loader = new GameObject("Loader").AddComponent<DynamicLoader>();
        loader.m_MapName = "TestMap";
        loader.m_ObjectSpawnerPrefab = Engine.CreatePrefab("Spawner", typeof(ObjectSpawner)).GetComponent<ObjectSpawner>();

        // The range is 1000 to 1200. Objects exactly on 1000 or 1200 are dropped, 2000 lies
        // outside, and the rest move by x − 1000 + 100: 1000.5 becomes 100.5 and 1150 becomes 250.
        loader.ReadMap(false, 1000f, 1200f);

        ObjectSpawner[] spawners = loader.GetComponentsInChildren<ObjectSpawner>();
        Assert.Equal(new[] { 100.5f, 250f }, spawners.Select(s => s.m_Position.x));
        Assert.All(spawners, s => Assert.Equal(DynamicLoader.eObjectName.O_PLANT, s.m_Object));
        Assert.All(spawners, s => Assert.Equal(2f, s.transform.position.y));
    }

    [Fact]
    public void CopiesOfTheHudBulletsAndAnalyticsFromASceneLoadedAgainLeaveTheFirstInCharge()
    {
        // SLOT_0 is set before Open, so the stage loads with the shield in slot 0.
        PlayerPrefs.SetInt("SLOT_0", (int)SpellManager.eSpells.SPELL_SHIELD);
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        GUIController gui = GUIController.Instance;
        BulletsCollector bullets = BulletsCollector.Instance;
        // The GUI and bullet copies are destroyed, but the analytics copy is kept. The single
        // "Spell Used" event below shows that the live copy does not report a second time.
        Object.Destroy(Object.Instantiate(gui.gameObject));
        Object.Destroy(Object.Instantiate(bullets.gameObject));
        Object.Instantiate(AnalyticsManager.Instance.gameObject);
        Engine.Step();
        Assert.Same(gui, GUIController.Instance);
        Assert.Same(bullets, BulletsCollector.Instance);

        Analytics.Events.Clear();
        SpellManager.Instance.AddSpell(SpellManager.eSpells.SPELL_SHIELD);
        Assert.Single(Analytics.Events, e => e.Key == "Spell Used");
    }

    [Fact]
    public void TheStarterAndTheStandingLoopsInvokeTheVehiclesOwnMethods()
    {
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        // Console output is captured so that any "couldn't be called" message from the vehicle's
        // invoked methods can be searched for. The finally block puts the console back even when
        // the run throws.
        System.Console.SetOut(log);
        try
        {
            Vehicle auto = Open(LevelSelect.eLevels.LEVEL_TOWN, 0).m_PlayerVehicle;
            Run(2f);
            // StaticAnimationAuto is called after the 2-second run and before a further half
            // second, so its invoked loop gets frames in which to run.
            auto.StaticAnimationAuto();
            Run(0.5f);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.DoesNotContain("couldn't be called", log.ToString());
    }
}
