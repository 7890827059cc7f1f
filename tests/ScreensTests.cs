/*
 * Drives the pause, level failed, level complete and store screens through the test engine, then
 * checks the current screen, saved PlayerPrefs values, lives and sent analytics events. Each test
 * opens a stage or the main menu and presses buttons by name with Click. It advances simulated
 * time with Engine.Run, Engine.Step or RunUntil, then asserts on ScreenTransitionController's
 * current screen and on screen fields. Wreck and Complete end a stage by damage or by speed and
 * wait for the matching result screen.
 */
using System;
using System.Linq;
using Unibill;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Xunit;
using Screen = ScreenTransitionController.eScreen;

public class ScreensTests : Played
{
    public ScreensTests()
    {
        // Analytics.Events is static and outlives each test instance, so it is emptied here;
        // otherwise Sent could report an event recorded by an earlier test.
        Analytics.Events.Clear();
    }

    static Screen Current => ScreenTransitionController.Instance.m_CurrentScreen;

    static void RunUntil(Func<bool> done, float seconds = 10f)
    {
        // Checks done before every frame, so no frame is stepped when it already holds; otherwise
        // it steps one frame at a time, adding Engine.FrameTime to t, until seconds of simulated
        // time have passed.
        for (float t = 0f; !done() && t < seconds; t += Engine.FrameTime)
            Engine.Step();
        // A wait that runs out of time fails the test here.
        Assert.True(done());
    }

    /// <summary>
    /// Matches on the event name only, so any number of events with that name, and any parameters,
    /// pass.
    /// </summary>
    static bool Sent(string name) => Analytics.Events.Any(e => e.Key == name);

    static void Wreck(Game game)
    {
        // A 1000-point hit from a plant object; the failed-screen test expects O_PLANT as
        // m_LastDamager afterwards.
        game.CollidedWithPlayer(1000, DynamicLoader.eObjectName.O_PLANT);
        RunUntil(() => Current == Screen.LEVEL_FAILED);
    }

    static void Complete(Game game)
    {
        // A move speed of 200 lets the vehicle reach the stage end within the 15 s wait, which is
        // longer than RunUntil's 10 s default.
        game.m_PlayerVehicle.m_MoveSpeed = 200f;
        RunUntil(() => Current == Screen.LEVEL_COMPLETE, 15f);
    }

    // 1. Pause menu
    [Fact]
    public void PauseStopsTheStageAndHomeCostsALife()
    {
        PlayerPrefs.SetInt("LEVEL_TOWN_0_UNLOCKED", 1);
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 1);
        Click("PauseButton");
        Assert.True(game.m_Paused);
        // Pausing stops the stage by setting Time.timeScale to 0, not only by raising m_Paused.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Screen.PAUSE_MENU, Current);
        Engine.Run(1.5f);
        Assert.Equal(Color.white, PauseMenu.Instance.m_LevelIndexImages[0].color);
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 0.6f), PauseMenu.Instance.m_LevelIndexImages[2].color);

        Click("SettingsButton");
        Assert.Equal(Screen.SETTINGS, Current);
        Click("SettingsBackButton");
        Click("WorkshopButton");
        Assert.Equal(Screen.WORK_SHOP, Current);
        Click("CloseButton");
        Assert.Equal(Screen.PAUSE_MENU, Current);

        // With lives left, Retry asks first and shows the text that warns of a charge, not the
        // no-charge text; No closes the dialog and the game stays paused.
        Click("RetryButton");
        Assert.True(PauseMenu.Instance.m_AreYouSure.activeSelf);
        Assert.True(PauseMenu.Instance.m_AreYouSureText.gameObject.activeSelf);
        Assert.False(PauseMenu.Instance.m_AreYouSureWithoutChargeText.gameObject.activeSelf);
        Click("NoButton");
        Assert.False(PauseMenu.Instance.m_AreYouSure.activeSelf);

        Click("ResumeButton");
        // Resume does not unpause at once: a countdown starting at "3" runs, and only after 3.1 s
        // is m_Paused cleared and timeScale back to 1.
        Assert.Equal("3", GUIController.Instance.m_PausetimerText.text);
        Engine.Run(3.1f);
        Assert.False(game.m_Paused);
        Assert.Equal(1f, Time.timeScale);

        Click("PauseButton");
        Engine.Run(1.5f);
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 0.6f), PauseMenu.Instance.m_LevelIndexImages[2].color);
        Click("HomeButton");
        Click("YesButton");
        // One step lets the scene load requested by Yes take effect before the scene name is read;
        // Home from the pause menu costs one life.
        Engine.Step();
        Assert.Equal(LivesManager.START_LIVES - 1, LivesManager.GetLives());
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal(Screen.LEVEL_SELECT, Current);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void YesWithNoLivesOpensTheStoreUnlessChargeIsUnlimited()
    {
        // With zero lives, Yes opens the store instead of retrying, and the Town scene stays
        // loaded.
        PlayerPrefs.SetInt("LIVES", 0);
        Open(LevelSelect.eLevels.LEVEL_TOWN, 1);
        Click("PauseButton");
        Click("RetryButton");
        Click("YesButton");
        Assert.Equal(Screen.STORE, Current);
        Assert.Equal("Town", Application.loadedLevelName);

        // CHARGE_UNLIMITED is set while the store is open, so it is read at the next Yes: the
        // retry then goes ahead with lives still at 0.
        PlayerPrefs.SetInt("CHARGE_UNLIMITED", 1);
        Click("CancelButton");
        Assert.Equal(Screen.PAUSE_MENU, Current);
        Click("RetryButton");
        Click("YesButton");
        Engine.Step();
        Assert.Equal(0, LivesManager.GetLives());
        Assert.True(Sent("Retry"));
        Assert.False(Game.Instance.m_Paused);
    }

    // 2. Level Failed screen
    [Fact]
    public void AWreckedVehicleShowsTheFailedScreenAndRetryPlaysTheStageAgain()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 1);
        Wreck(game);
        LevelFailedScreen failed = (LevelFailedScreen)ScreenTransitionController.Instance.GetScreen(Screen.LEVEL_FAILED);
        Assert.Equal(DynamicLoader.eObjectName.O_PLANT, game.m_PlayerVehicle.m_LastDamager);
        // The text is the progress fraction times 100, truncated by the int cast, plus a percent
        // sign: 0.437 gives "43%".
        Assert.Equal((int)(game.GetLevelProgress() * 100) + "%", failed.m_ProgressText.text);
        Assert.Equal((LivesManager.START_LIVES - 1).ToString(), failed.m_LivesWidget.m_LivesText.text);
        Assert.True(Sent("Level Failed"));

        Click("RetryButton");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelCompleteAdCounter"));
        // The reload is delayed: right after the click the old Game is still current, and after
        // 0.6 s a new Game for the same stage index 1 has replaced it.
        Assert.Same(game, Game.Instance);
        Engine.Run(0.6f);
        Assert.NotSame(game, Game.Instance);
        Assert.Equal(1, Game.Instance.m_CurrentLevelIndex);
        Assert.True(Sent("Retry"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithNoLivesRetryOpensTheStoreAndHomeGoesToTheLevelSelect()
    {
        // The single life is lost to the wreck, leaving 0, so Retry opens the store and the same
        // Game stays even after 0.6 s.
        PlayerPrefs.SetInt("LIVES", 1);
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 1);
        Wreck(game);
        Assert.Equal(0, LivesManager.GetLives());
        Click("RetryButton");
        Engine.Run(0.6f);
        Assert.Same(game, Game.Instance);
        Assert.Equal(Screen.STORE, Current);

        Click("CancelButton");
        Click("HomeButton");
        Engine.Step();
        Assert.True(Sent("Home After Death"));
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal(Screen.LEVEL_SELECT, Current);
    }

    // 3. Level Complete screen
    [Fact]
    public void CompletingAStageUnlocksItsSpellAddsItsLivesAndNextOpensTheNextStage()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        LevelCompletionScreen done = (LevelCompletionScreen)ScreenTransitionController.Instance.GetScreen(Screen.LEVEL_COMPLETE);
        done.m_LevelIndexImages[0].transform.localPosition = new Vector3(-300f, 0f, 0f);
        Complete(game);
        // Finishing town stage 0 unlocks the spell with enum value 0, saved as its name plus
        // "_UNLOCKED", and adds one life, shown at once in the screen's lives widget.
        Assert.Equal(1, PlayerPrefs.GetInt((SpellManager.eSpells)0 + "_UNLOCKED"));
        Assert.Equal(LivesManager.START_LIVES + 1, LivesManager.GetLives());
        Assert.Equal((LivesManager.START_LIVES + 1).ToString(), done.m_LivesWidget.m_LivesText.text);
        Assert.Equal(Color.white, done.m_LevelIndexImages[1].color);
        Assert.Equal(Color.gray, done.m_LevelIndexImages[2].color);
        Assert.True(Sent("Level Complete"));

        Click("ShareButton");
        Click("WorkshopButton");
        Assert.Equal(Screen.WORK_SHOP, Current);
        // The first marker's world position is recorded while the workshop is open and must be
        // unchanged after closing it.
        Vector3 marker = done.m_LevelIndexImages[0].transform.position;
        Click("CloseButton");
        Assert.Equal(Screen.LEVEL_COMPLETE, Current);
        Assert.Equal(marker, done.m_LevelIndexImages[0].transform.position);
        Assert.Equal(LivesManager.START_LIVES + 1, LivesManager.GetLives());

        // The counter starts at 3 so Next can be seen to lower it by one, to 2; Next also saves
        // LevelIndex 1 and shows level select.
        PlayerPrefs.SetInt("LevelCompleteAdCounter", 3);
        Click("NextButton");
        Engine.Step();
        Assert.Equal(Screen.LEVEL_SELECT, Current);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleteAdCounter"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLivesBonusIsGrantedOnceAndReplayReloadsTheStage()
    {
        // With the per-stage flag already set, completion adds no life, so the bonus is granted
        // once per stage.
        PlayerPrefs.SetInt("level_town_0_Lives_Added", 1);
        Complete(Open(LevelSelect.eLevels.LEVEL_TOWN, 0));
        Assert.Equal(LivesManager.START_LIVES, LivesManager.GetLives());

        // Retry on the complete screen goes through the "Loading" scene with LevelIndex kept at
        // the finished stage, 0.
        Click("RetryButton");
        Engine.Step();
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelIndex"));
    }

    [Fact]
    public void TheLastBossLeavesOnlyHome()
    {
        Open(LevelSelect.eLevels.LEVEL_SKY, 7);
        Boss boss = new GameObject("Boss").AddComponent<Boss>();
        boss.Activate();
        boss.TakeDamage(boss.m_Health);
        RunUntil(() => Current == Screen.LEVEL_COMPLETE);
        Assert.False(LevelCompletionScreen.Instance.m_NextButton.activeSelf);
        Click("HomeButton");
        Engine.Step();
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal(Screen.LEVEL_SELECT, Current);
    }

    // 4. Lives and purchases
    [Fact]
    public void TheStoreRefusesUnpaidPurchasesAndSellsGears()
    {
        Application.LoadLevel("Main Menu");
        Engine.Step(2);
        Click("StoreButton");
        // None of these purchase buttons may change lives, unlimited charge or DISABLED_ADS
        // without a completed purchase.
        Click("Charge50Button");
        Click("ChargeUnlimitedButton");
        Click("NoAdsButton");
        Assert.Equal(LivesManager.START_LIVES, LivesManager.GetLives());
        Assert.False(LivesManager.isChargeUnlimited());
        Assert.Equal(0, PlayerPrefs.GetInt("DISABLED_ADS"));

        Click("GearPack2");
        Assert.Equal(450, PlayerPrefs.GetInt("GEARS"));
        Assert.Equal("450 GEARS", GearsPack.Instance.m_GearPackText.text);

        // With a Finished result the video adds 500 gears, giving 450 + 500 = 950, and disables
        // the button; after 1.1 s the countdown reads just under four hours.
        Advertisement.Ready = true;
        Advertisement.NextResult = ShowResult.Finished;
        Click("WatchVideoButton");
        Assert.Equal(950, PlayerPrefs.GetInt("GEARS"));
        Assert.False(GearsPack.Instance.m_WatchVideoButton.interactable);
        Engine.Run(1.1f);
        Assert.StartsWith("03:59:5", GearsPack.Instance.m_WatchVideoCountDownText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheVideoAdLocksForFourHoursWhateverItsResult()
    {
        Application.LoadLevel("Main Menu");
        Engine.Step(2);
        Click("StoreButton");
        GearsPack store = GearsPack.Instance;
        Advertisement.Ready = true;
        // A Skipped video pays nothing but still starts the lock, so a Finished result inside the
        // lock pays nothing either.
        Advertisement.NextResult = ShowResult.Skipped;
        Click("WatchVideoButton");
        Assert.Equal(0, store.GetGears());
        Assert.False(store.m_WatchVideoButton.interactable);

        Advertisement.NextResult = ShowResult.Finished;
        store.WatchVideoAd();
        Assert.Equal(0, store.GetGears());

        // The lock start is kept as a string of seconds; moving it back 14401 s, one past four
        // hours (14400 s), ends the lock, and the next Finished video pays 500.
        double stamp = double.Parse(PlayerPrefs.GetString("Ads_TimeStamp"));
        PlayerPrefs.SetString("Ads_TimeStamp", (stamp - 14401).ToString());
        store.WatchVideoAd();
        Assert.Equal(500, store.GetGears());
    }

    [Fact]
    public void ACompletedPurchaseGrantsOncePerReceipt()
    {
        Application.LoadLevel("Main Menu");
        Engine.Step(2);
        // A completed samosa_small purchase grants 5 lives and sets DISABLED_ADS; a repeated
        // receipt id grants nothing, while a new receipt grants 5 more.
        Unibiller.CompletePurchaseForTest("samosa_small", "receipt-1");
        Assert.Equal(LivesManager.START_LIVES + 5, LivesManager.GetLives());
        Unibiller.CompletePurchaseForTest("samosa_small", "receipt-1");
        Assert.Equal(LivesManager.START_LIVES + 5, LivesManager.GetLives());
        Unibiller.CompletePurchaseForTest("samosa_small", "receipt-2");
        Assert.Equal(LivesManager.START_LIVES + 10, LivesManager.GetLives());
        Assert.Equal(1, PlayerPrefs.GetInt("DISABLED_ADS"));

        Unibiller.CompletePurchaseForTest("samosa_unlimited", "receipt-3");
        Assert.True(LivesManager.isChargeUnlimited());
    }
}
