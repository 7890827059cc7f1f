/*
 * Plays the Town and City stages through the shared Played helpers and checks combat from both
 * ends: the held gun killing enemies and raising the kill streak, the unshot vehicle being wrecked
 * into the Level Failed screen, and the City boss being halted and shot down. It also checks the
 * rules underneath: pooled obstacles are reused and reset, damage is scaled per world, the streak
 * is capped and the boss's saved health is reported. Each test opens its stage first, then drives
 * it with Run and Hold or with direct calls, and asserts on the singletons it reaches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class CombatTests : Played
{
    /// <summary>
    /// Analytics.Events keeps what earlier tests sent, so it is emptied here; the Last and Single
    /// checks below then only see events from this test.
    /// </summary>
    public CombatTests()
    {
        Analytics.Events.Clear();
    }

    static ScreenTransitionController.eScreen Screen()
    {
        return ScreenTransitionController.Instance.m_CurrentScreen;
    }

    [Fact]
    public void HeldFireOnTownOneKillsEnemiesAndFiveDestroyedObstaclesRaiseTheStreak()
    {
        // Stage index 0 of Town; Open loads the scene and steps two frames so Game.Instance and
        // the vehicle exist.
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        Run(2f);
        // Each Hold moves the pressed pointer to a new height before Run lets the gun follow it,
        // so the gun aims at y 300, then 400, then back at 300.
        Hold(300f);
        Run(1f);
        Hold(400f);
        Run(1f);
        GunConnector gun = GunConnector.Instance;
        // The gun's transform is expected to follow m_CurrentProgressAngle: it must have turned
        // more than one degree and match the angle to one decimal.
        Assert.True(gun.m_CurrentProgressAngle > 1f);
        Assert.Equal(gun.m_CurrentProgressAngle, gun.transform.eulerAngles.z, 1);
        Hold(300f);
        // Six seconds of held fire at 50 ms frames is 120 frames.
        Run(6f);

        // m_Kills only counts Enemy.OnEnemyDead, so two enemy kills alone are not five deaths. Per
        // the test name, the streak reaching level 0 and its "2x" badge also come from the
        // destroyed obstacles.
        Assert.Equal(2, m_Kills);
        Assert.Equal(0, KillStreak.Instance.iKillStreak);
        Assert.Equal("2x", KillStreak.Instance.m_KillStreakBadge.m_XText.text);
        // The fire stopped what it hit before anything reached the vehicle, so it still has all
        // 100 health.
        Assert.Equal(100, game.m_PlayerVehicle.m_Health);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheGunStillFiresAfterTenSecondsAndPastAMissingBullet()
    {
        // Sturdy gives the vehicle 1000 health so it survives the 11 seconds.
        Sturdy(LevelSelect.eLevels.LEVEL_TOWN, 0);
        Run(11f);
        Gun gun = GunConnector.Instance.m_AttachedGun;
        // Emptying one pool slot checks that FireBullet still finds a bullet to fire without
        // throwing.
        gun.m_BulletPool[0] = null;
        gun.FireBullet();
        Assert.Contains(gun.m_BulletPool, b => b != null && !b.m_Done);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CityOneUnshotWrecksTheVehicleAndLevelFailedShowsWhatHitLast()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_CITY, 0);
        // Lives are read before the stage fails, since the failure takes one.
        int lives = LivesManager.GetLives();
        game.m_PlayerVehicle.Restart(20f);
        Run(12f);

        Vehicle auto = game.m_PlayerVehicle;
        // Nothing is shot in this test, so the City obstacles alone must wreck the vehicle within
        // 12 seconds.
        Assert.True(auto.m_Destroyed);
        Assert.Equal(0, auto.m_Health);
        Assert.Equal("0", HealthBar.Instance.m_HealthText.text);
        Assert.True(game.m_GameFailed);
        Assert.Equal(lives - 1, LivesManager.GetLives());
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_FAILED, Screen());
        // The last damager has to be one of the City's four hurting objects.
        Assert.Contains(auto.m_LastDamager, new[] { DynamicLoader.eObjectName.O_CLAPPER, DynamicLoader.eObjectName.O_RAT, DynamicLoader.eObjectName.O_PLANT, DynamicLoader.eObjectName.O_FIRE_MACHINE });
        LevelFailedScreen failed = Object.FindObjectOfType<LevelFailedScreen>();
        // The percentage is the truncated integer of progress times 100, so progress 0.437 shows
        // "43%".
        Assert.Equal((int)(game.GetLevelProgress() * 100) + "%", failed.m_ProgressText.text);
        Assert.Equal(DynamicLoader.Instance.GetPreviewImage(auto.m_LastDamager), failed.m_PreviewImage.sprite);
        // The failure's analytics event must be the last one sent.
        Assert.Equal("Level Failed", Analytics.Events.Last().Key);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OnTheCityBossStageTheVehicleHaltsBeforeTheMonkeyAndShootingItDownCompletesTheWorld()
    {
        // Stage index 7 of City holds the BossActivator and its Monkey.
        Vehicle auto = Sturdy(LevelSelect.eLevels.LEVEL_CITY, 7);
        Game game = Game.Instance;
        BossActivator activator = Object.FindObjectOfType<BossActivator>();
        Monkey monkey = (Monkey)activator.m_Boss;
        // Boss health is set to 300 so that the TakeDamage(100) below leaves it at two thirds
        // (about 66.7%), under the 70% line named below.
        monkey.m_Health = 300;
        auto.Restart(30f);
        Run(8f);

        Assert.True(monkey.m_Active);
        // The monkey stands 30 units ahead of where the vehicle stopped: 255 against 225.
        Assert.Equal(255f, monkey.transform.position.x, 1);
        Assert.Equal(225f, game.m_PlayerVehicle.transform.position.x, 1);
        Assert.True(game.m_PlayerVehicle.m_StopMovement);
        Assert.False(GUIController.Instance.m_LevelProgressBar.gameObject.activeSelf);
        // While the boss fight runs, ObjectHit on the loader's spawner is expected to return null.
        Assert.Null(DynamicLoader.Instance.ObjectHit(DynamicLoader.Instance.GetComponentInChildren<ObjectSpawner>(), false));

        // Its bananas (4 on City) reach the halted vehicle, and below 70% health its machine's bombs (22) too.
        monkey.TakeDamage(100);
        // Hits records one (damager, loss) pair for each 50 ms frame in which health fell, over
        // two seconds.
        List<(DynamicLoader.eObjectName id, int damage)> hits = Hits(auto, 2f);
        Assert.All(hits, h => Assert.Equal(DynamicLoader.eObjectName.O_BOSS_MONKEY, h.id));
        // Damage values are compared as a distinct, sorted set, so any number of banana and bomb
        // hits passes as long as both kinds occur and nothing else does.
        Assert.Equal(new[] { 4, 22 }, hits.Select(h => h.damage).Distinct().OrderBy(d => d));

        Hold(300f);
        Run(8f);
        Assert.False(monkey.gameObject.activeSelf);
        // BOSS_HEALTH holds the boss's remaining health as a fraction, and it reaches 0 when the
        // monkey dies.
        Assert.Equal(0f, PlayerPrefs.GetFloat("BOSS_HEALTH"));
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_COMPLETE, Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_CITY_Complete"));
        // Finishing City unlocks the first Sky stage (index 0).
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_SKY_0_UNLOCKED"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADestroyedObstacleIsTakenFromThePoolAgainAndRespawnedWhole()
    {
        Open(LevelSelect.eLevels.LEVEL_TOWN, 3);
        DynamicLoader loader = DynamicLoader.Instance;
        // The spawn is made by hand at x 150 on a later Town stage, so the pool's handling of one
        // object can be followed.
        Transform first = loader.SpawnObject(DynamicLoader.eObjectName.O_CLAPPER, new Vector3(150f, 0f, 0f), Quaternion.identity, Vector3.one, 0, loader.transform, 0f, false);
        Dustbin bin = first.GetComponent<Dustbin>();
        Vector3 cap = bin.m_Cap.transform.localPosition;
        // The bin is set active by hand, so that Hit below has something to break.
        bin.m_Active = true;
        bin.Hit();
        // Still scattering: not free until its LateDestroy hides it.
        Assert.NotSame(first, loader.SpawnObject(DynamicLoader.eObjectName.O_CLAPPER, new Vector3(160f, 0f, 0f), Quaternion.identity, Vector3.one, 0, loader.transform, 0f, false));
        Run(2.5f);
        Assert.False(bin.gameObject.activeSelf);
        // The scattered cap stays out of place until the object is reused.
        Assert.NotEqual(cap, bin.m_Cap.transform.localPosition);

        // Once hidden, the first instance is free again, and the next spawn hands back the same
        // object.
        Assert.Same(first, loader.SpawnObject(DynamicLoader.eObjectName.O_CLAPPER, new Vector3(180f, 0f, 0f), Quaternion.identity, Vector3.one, 0, loader.transform, 0f, false));
        Assert.False(bin.m_Destroyed || bin.m_Active);
        Assert.True(bin.m_FronWheel.activeSelf);
        Assert.Equal(cap, bin.m_Cap.transform.localPosition);
        // Each reset part is expected to be kinematic again, as it was before the hit.
        Assert.True(bin.m_Binset.All(b => b.isKinematic));
        // The pool holds two instances: the first one and the one made while the first was still
        // scattering.
        Assert.Equal(2, loader.m_ObjectDirectory.First(d => d.m_ObjectName == DynamicLoader.eObjectName.O_CLAPPER).m_ObjectInstances.Count);
    }

    [Fact]
    public void DamageIsScaledByTheWorldsMultiplierButNeverToNothing()
    {
        Vehicle auto = Open(LevelSelect.eLevels.LEVEL_CITY, 0).m_PlayerVehicle;
        // City's damage multiplier is 0.45.
        Assert.Equal(0.45f, auto.m_DamageMultiplier);

        // A 40 hit scaled by 0.45 is 18, so health goes from 100 to 82.
        Game.Instance.CollidedWithPlayer(40, DynamicLoader.eObjectName.O_PLANT);
        Assert.Equal(82, auto.m_Health);
        Game.Instance.CollidedWithPlayer(2, DynamicLoader.eObjectName.O_RAT);
        // The 2 hit is not scaled away to nothing: health is expected to drop from 82 to 80.
        Assert.Equal(80, auto.m_Health);
        Assert.Equal(DynamicLoader.eObjectName.O_RAT, auto.m_LastDamager);
        Assert.Equal("80", HealthBar.Instance.m_HealthText.text);
        // At 80 health the damage state is still the first one (0).
        Assert.Equal(0, auto.m_CurrentDamageState);

        Game.Instance.CollidedWithPlayer(100, DynamicLoader.eObjectName.O_RAT);
        // 100 × 0.45 = 45, so 80 − 45 = 35, and the damage state moves to 3.
        Assert.Equal(35, auto.m_Health);
        Assert.Equal(3, auto.m_CurrentDamageState);
        // The back glow reddens with the damage (green 0.2 x health ratio).
        Engine.Step();
        // 0.2 × 35 / 100 = 0.07, and the colour is only updated on the next frame.
        Assert.Equal(0.07f, auto.m_BackGlow.color.g, 3);
    }

    [Fact]
    public void ZeroHealthExplodesTheVehicleAndFailsTheStageOnce()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_CITY, 2);
        Run(2f);
        int lives = LivesManager.GetLives();

        // Either hit alone takes the vehicle to 0.
        game.CollidedWithPlayer(300, DynamicLoader.eObjectName.O_RAT);
        // This second hit lands on an already wrecked vehicle: it must not change the last
        // damager, and it must not send a second failure.
        game.CollidedWithPlayer(300, DynamicLoader.eObjectName.O_PLANT);
        Assert.Equal(0, game.m_PlayerVehicle.m_Health);
        Assert.True(game.m_PlayerVehicle.m_Destroyed);
        Assert.Equal(DynamicLoader.eObjectName.O_RAT, game.m_PlayerVehicle.m_LastDamager);
        Assert.True(game.m_GameOver && game.m_GameFailed);
        Assert.True(AutoExplosionEffect.Instance.m_RedGradient.gameObject.activeSelf);
        Assert.Equal(lives - 1, LivesManager.GetLives());
        Assert.Single(Analytics.Events, e => e.Key == "Level Failed");
        // A normal stage sends only "Level Failed"; "Boss Failed" belongs to the boss stage.
        Assert.DoesNotContain(Analytics.Events, e => e.Key == "Boss Failed");

        Run(1.5f);
        // The failed screen comes after a delay: not yet at 3.5 s, but shown by 4.5 s.
        Assert.NotEqual(ScreenTransitionController.eScreen.LEVEL_FAILED, Screen());
        Run(1f);
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_FAILED, Screen());
    }

    [Fact]
    public void EveryFifthDeathRaisesTheStreakUpToLevelTwo()
    {
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        KillStreak streak = KillStreak.Instance;
        string[] badges = { "2x", "3x", "4x" };
        // The streak starts at −1, and every fifth death raises it by one, so rounds 0–2 end at
        // levels 0, 1 and 2 with badges "2x", "3x" and "4x".
        for (int level = 0; level < 3; level++)
        {
            for (int i = 0; i < 4; i++)
            {
                streak.AddDeath(Vector3.zero);
            }
            Assert.Equal(level - 1, streak.iKillStreak);
            streak.AddDeath(Vector3.zero);
            Assert.Equal(level, streak.iKillStreak);
            Assert.Equal(badges[level], streak.m_KillStreakBadge.m_XText.text);
            // A floating ScoreText also reports the running total: "5  Kills!", "10  Kills!" and
            // "15  Kills!".
            Assert.Contains(Object.FindObjectsOfType<ScoreText>(), s => s.GetComponent<TextMesh>().text == (level + 1) * 5 + "  Kills!");
        }
        // Ten more deaths would make two more steps, but the streak stays capped at level 2.
        for (int i = 0; i < 10; i++)
        {
            streak.AddDeath(Vector3.zero);
        }
        Assert.Equal(2, streak.iKillStreak);
        Assert.Equal("4x", streak.m_KillStreakBadge.m_XText.text);
        Run(1.1f);
        // Within 1.1 s the badge's scale returns to one.
        Assert.Equal(Vector3.one, streak.m_KillStreakBadge.transform.localScale);
    }

    [Fact]
    public void BossHealthIsSavedForTheFailedScreenAndReportedWhenTheBossStageIsLost()
    {
        Game game = Open(LevelSelect.eLevels.LEVEL_CITY, 7);
        Monkey monkey = (Monkey)Object.FindObjectOfType<BossActivator>().m_Boss;
        // Calling ActivateBoss directly starts the fight without driving up to the boss.
        Object.FindObjectOfType<BossActivator>().ActivateBoss();
        Engine.Step();
        // The saved fraction starts at 1, so 450 damage giving 0.5 means full health is 900.
        Assert.Equal(1f, PlayerPrefs.GetFloat("BOSS_HEALTH"));
        monkey.TakeDamage(450);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("BOSS_HEALTH"));
        // At half health the last of the three dots is dimmed to alpha 0.3.
        Assert.Equal(new[] { 1f, 1f, 0.3f }, monkey.m_HealthDots.Select(d => d.color.a));

        game.Gameover(true);
        // Losing the boss stage reports the saved fraction as a percentage: 0.5 becomes 50.
        Assert.Equal(50f, (float)Analytics.Events.Single(e => e.Key == "Boss Failed").Value["Boss Health Percentage"]);
        Run(2.5f);
        LevelFailedScreen failed = Object.FindObjectOfType<LevelFailedScreen>();
        Assert.True(failed.m_BossProgressBar.activeSelf);
        // The failed screen shows the boss bar in place of the stage progress bar.
        Assert.False(failed.m_ProgressBar.activeSelf);
        Assert.Equal("50", failed.m_BossProgressText.text);
        Assert.False(monkey.m_Active);
    }
}
