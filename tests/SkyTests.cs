using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Id = DynamicLoader.eObjectName;

public class SkyTests : Played
{
    // Opens a Sky stage with an auto sturdy enough to drive it through unshot.
    [Fact]
    public void CityAndSkyEnemiesAndHazardsActAndHurtTheVehicle()
    {
        // Stage 2 (index 1): the bulb device, the balloon mine, the carrot's pieces and both dragons hurt the
        // unshot auto; the one kill is the floating bomb's, stuck to the first dragon.
        // The scenery's bell seeds Random from the clock; a fixed seed makes the stages' draws repeatable.
        Vehicle auto = Sturdy(LevelSelect.eLevels.LEVEL_SKY, 1);
        Random.seed = 1;
        Bomb bomb = Object.FindObjectOfType<Bomb>();
        List<Id> sky = Hits(auto, 22f).ConvertAll(h => h.id);
        Assert.Superset(new HashSet<Id> { Id.O_CITY_BULB, Id.O_SKY_BALLOON, Id.O_BOSS_RABBIT, Id.O_SKY_DRAGON }, sky.ToHashSet());
        Assert.Equal(2, sky.Count(h => h == Id.O_SKY_DRAGON));
        Assert.Equal(1, m_Kills);
        Assert.True(bomb == null && bomb.m_AttachedEnemy is Dragon);

        // Stage 3 (index 2): City's mosquito, crane box, drone bullets and double monkey.
        auto = Sturdy(LevelSelect.eLevels.LEVEL_SKY, 2);
        Random.seed = 1;
        List<Id> city = Hits(auto, 22f).ConvertAll(h => h.id);
        Assert.Superset(new HashSet<Id> { Id.O_CITY_MOSQUITO, Id.O_CITY_CRANE, Id.O_CITY_DRONES, Id.O_CITY_DOUBLE_MONKEY }, city.ToHashSet());
        Assert.Empty(Engine.Exceptions);
    }

    static int Flying(string name)
    {
        return Object.FindObjectsOfType<EnemyBullet>().Count(b => b.name.StartsWith(name) && !b.m_Destroyed);
    }

    [Fact]
    public void OsaFightsInPhasesAndShootingItDownCompletesTheSkyWorld()
    {
        Vehicle auto = Sturdy(LevelSelect.eLevels.LEVEL_SKY, 7);
        Game game = Game.Instance;
        Osa osa = (Osa)Object.FindObjectOfType<BossActivator>().m_Boss;
        auto.Restart(30f);
        Run(7f);
        Assert.True(osa.m_Active);
        Assert.Equal(225f, auto.transform.position.x, 1);
        Assert.False(osa.m_MissileMachine.m_In || osa.m_BossAlienShip.m_In);

        // The guns: the shot (6, halved on Sky) every second from 5 s, the laser's beam (10) at 15 s.
        List<(Id id, int damage)> hits = Hits(auto, 16f);
        Assert.All(hits, h => Assert.Equal(Id.O_BOSS_OSA, h.id));
        Assert.Equal(new[] { 3, 5 }, hits.Select(h => h.damage).Distinct().OrderBy(d => d));
        int health = auto.m_Health;

        // Below 70% the missile machine comes in, and fires a missile from each tube 3 s later.
        osa.TakeDamage(1000);
        Run(3.3f);
        Assert.True(osa.m_MissileMachine.m_In);
        Assert.False(osa.m_BossAlienShip.m_In);
        Assert.Equal(2, Flying("OsaMissile"));

        // Below 40% the alien ship comes in; 3 s later its creature drops and throws its bullet.
        osa.TakeDamage(900);
        Run(3.8f);
        Assert.True(osa.m_BossAlienShip.m_In);
        Assert.False(osa.m_BossAlienShip.m_BossAlienCreature.m_Destroyed);
        Assert.False(osa.m_BossAlienShip.m_BossAlienCreature.m_BossAlienCreatureBullet.m_Destroyed);
        Run(1f);
        Assert.True(auto.m_Health < health);

        osa.TakeDamage(1075);
        Hold(300f);
        Run(5f);
        Assert.False(osa.gameObject.activeSelf);
        Assert.Null(osa.m_Chicken.transform.parent);
        Assert.Equal(0f, PlayerPrefs.GetFloat("BOSS_HEALTH"));
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_COMPLETE, ScreenTransitionController.Instance.m_CurrentScreen);
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_SKY_Complete"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AKillingHitStartsNoMoreWeaponsAndLeavingTheStageAfterwardsThrowsNothing()
    {
        Open(LevelSelect.eLevels.LEVEL_SKY, 7);
        BossActivator activator = Object.FindObjectOfType<BossActivator>();
        Osa osa = (Osa)activator.m_Boss;
        activator.ActivateBoss();
        Engine.Step();
        osa.TakeDamage(3000);
        Run(4f);
        Assert.False(osa.m_Active);
        Assert.False(osa.IsInvoking("FireMissile") || osa.IsInvoking("FireAlien"));
        Assert.False(osa.m_MissileMachine.m_In || osa.m_BossAlienShip.m_In);
        Assert.Equal(0, Flying("OsaMissile"));

        Application.LoadLevel("Main Menu");
        Engine.Step(2);
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Empty(Engine.Exceptions);
    }
}
