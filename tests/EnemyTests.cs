/*
 * Spawns single Ocean, Forest, Sky and Town enemies near the vehicle, or plays whole stages
 * unshot, and checks what each enemy does to the vehicle and to itself. Spawn places a pooled
 * object relative to the vehicle's current position and returns the component under test. Hits,
 * Run and Engine.Step advance time, and the assertions read health, last damager and transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Id = DynamicLoader.eObjectName;

public class EnemyTests : Played
{
    static T Spawn<T>(Id id, Vector3 offset) where T : Component
    {
        DynamicLoader loader = DynamicLoader.Instance;
        Vector3 at = Game.Instance.m_PlayerVehicle.transform.position + offset;
        // Objects are parented to the loader, the same pool the stages use.
        return loader.SpawnObject(id, at, Quaternion.identity, Vector3.one, 0, loader.transform, 0f, false).GetComponent<T>();
    }

    [Fact]
    public void OceanAndForestEnemiesActAndHurtTheVehicle()
    {
        // Stage 2 of each world, played unshot to its end.
        Assert.Subset(Hits(Open(LevelSelect.eLevels.LEVEL_OCEAN, 1).m_PlayerVehicle, 100f).Select(h => h.id).ToHashSet(), new HashSet<Id> { Id.O_EEL, Id.O_JELLYFISH, Id.O_PIRANHA });
        // Ocean stage 2 ends unshot without failing, even though these three enemies hurt the
        // vehicle.
        Assert.True(Game.Instance.m_GameOver && !Game.Instance.m_GameFailed);

        // Forest: the pig behind its trigger, the diving fox, the hippo's pumpkins and, last, the spike trap wreck it.
        List<Id> forest = Hits(Open(LevelSelect.eLevels.LEVEL_FOREST, 1).m_PlayerVehicle, 100f).ConvertAll(h => h.id);
        Assert.Subset(forest.ToHashSet(), new HashSet<Id> { Id.O_PIG, Id.O_FOREST_CREATURE, Id.O_HIPPO, Id.O_FOREST_SPIKE_TRAP });
        // Forest stage 2 ends in failure, and the spike trap is the last thing to hurt the
        // vehicle.
        Assert.True(Game.Instance.m_GameFailed && Game.Instance.m_PlayerVehicle.m_Destroyed);
        Assert.Equal(Id.O_FOREST_SPIKE_TRAP, forest.Last());
        GameObject pig = DynamicLoader.Instance.m_ObjectDirectory.First(d => d.m_ObjectName == Id.O_PIG).m_ObjectInstances[0];
        // After firing, the pig's ActivateEnemy trigger object is left inactive.
        Assert.False(pig.GetComponentInChildren<ActivateEnemy>(true).gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnEnemyRespawnedWhilePulledInIsNotKilledByThePull()
    {
        Open(LevelSelect.eLevels.LEVEL_OCEAN, 1);
        Piranha fish = Spawn<Piranha>(Id.O_PIRANHA, new Vector3(20f, 2.2f, 0f));
        // A 0.4 s pull starts; 0.2 s into it the fish is respawned, and then the run goes past the
        // end of the pull.
        fish.Suck(fish.transform.position, 0.4f);
        Run(0.2f);
        fish.Respawn();
        Run(0.5f);
        Assert.False(fish.isDead());
    }

    [Fact]
    public void ABomberGunTurnsToATargetBelowItAndFires()
    {
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        Plant plant = Spawn<Plant>(Id.O_PLANT, new Vector3(20f, 0f, 0f));
        BomberGun gun = new GameObject("BomberGun").AddComponent<BomberGun>();
        // The gun sits 4 units left of and 3 units above the plant. The aim vector (4, −3) is
        // atan2(−3, 4) = −36.87°, which reads as 323.13° in eulerAngles.
        gun.transform.position = plant.transform.position + new Vector3(-4f, 3f, 0f);
        gun.m_BombPrefab = new GameObject("Bomb", typeof(Rigidbody2D)).AddComponent<Bomb>();
        // AttackEnemy is expected to turn the gun, fire and leave it free again within three
        // frames.
        gun.AttackEnemy(plant);
        Engine.Step(3);
        Assert.True(gun.m_Free);
        Assert.Equal(323.13f, gun.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void APiranhaLaysEggsThatHatchIntoTwoBabiesOneSwimmingAtTheVehicle()
    {
        Vehicle auto = Open(LevelSelect.eLevels.LEVEL_OCEAN, 1).m_PlayerVehicle;
        Spawn<Piranha>(Id.O_PIRANHA, new Vector3(20f, 2.2f, 0f));
        Run(0.55f);
        PiranaEgg egg = Object.FindObjectOfType<PiranaEgg>();
        // The egg is parented to the loader rather than to the fish, so it lives on independently.
        Assert.Same(DynamicLoader.Instance.transform, egg.transform.parent);
        Assert.Equal(0.1f, egg.transform.localScale.x, 3);
        Vector3 laid = egg.transform.position;

        // By 2.1 s in total the egg has been destroyed and hidden, and two babies exist.
        Run(1.55f);
        Assert.True(egg.m_Destroyed && !egg.gameObject.activeSelf);
        BabyPirana[] babies = Object.FindObjectsOfType<BabyPirana>();
        Assert.Equal(2, babies.Length);
        Run(0.2f);
        // Hatched where the egg had sunk to: one baby swims left (at the vehicle), the other down.
        Vector3[] at = babies.Select(b => b.transform.position).OrderBy(p => p.y).ToArray();
        Assert.Equal(laid.x, at[0].x);
        Assert.True(at[1].x < laid.x - 0.5f && at[1].y < laid.y && at[0].y < at[1].y - 0.5f);

        Run(0.5f);
        // Starting from 100, the babies' hits leave 86, charged to O_PIRANHA.
        Assert.Equal(86, auto.m_Health);
        Assert.Equal(Id.O_PIRANHA, auto.m_LastDamager);
    }

    [Fact]
    public void ShotsStepTheSpikeTrapsDamageStatesAndTheTenthBreaksIt()
    {
        Open(LevelSelect.eLevels.LEVEL_FOREST, 1);
        DamageStateObject frame = Spawn<DamageStateObject>(Id.O_FOREST_SPIKE_TRAP, new Vector3(25f, 1f, 0f));
        Hold(300f);
        // Holding fire for 3.5 s must hit the trap ten times, leaving the broken sprite and
        // turning off its image and collider.
        Run(3.5f);
        Assert.Equal("TrapBroken", frame.m_Image.sprite.name);
        Assert.False(frame.m_Image.enabled || frame.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void TheMosquitoRidesItsWavePathFromWhereItAppears()
    {
        Open(LevelSelect.eLevels.LEVEL_SKY, 2);
        Mosquito mosquito = Spawn<Mosquito>(Id.O_CITY_MOSQUITO, new Vector3(30f, 3f, 0f));
        float x = mosquito.transform.position.x;
        Run(0.5f);
        // The mosquito is driven by a wave curve, and 0.5 s later it is more than one unit further
        // left.
        Assert.Equal(Curves.eCurves.CURVE_WAVE, mosquito.GetComponentInParent<CurveDefinition>().m_CurveType);
        Assert.True(mosquito.transform.position.x < x - 1f);
    }

    [Fact]
    public void SpikesHurtOnContactAndEverySixthStayWhenContinuousAndAReleasedTrapRisesClearAndIsFreeAgain()
    {
        Vehicle auto = Open(LevelSelect.eLevels.LEVEL_FOREST, 1).m_PlayerVehicle;
        // The trap is placed at the vehicle's x, so its spike touches the vehicle straight away.
        ForestSpikeTrap trap = Spawn<ForestSpikeTrap>(Id.O_FOREST_SPIKE_TRAP, new Vector3(0f, 1f, 0f));
        trap.m_Spike1.GetComponent<Damager>().m_Continuous = true;
        // A frame per physics step: contact on the first, then stays.
        Engine.FrameTime = Time.fixedDeltaTime;
        try
        {
            Engine.Step();
            // First contact costs 24 (100 → 76).
            Assert.Equal(76, auto.m_Health);
            Assert.Equal(Id.O_FOREST_SPIKE_TRAP, auto.m_LastDamager);
            Engine.Step(5);
            Assert.Equal(76, auto.m_Health);
            Engine.Step();
            // The five steps after contact do nothing; the sixth step of staying costs 12 (76 →
            // 64).
            Assert.Equal(64, auto.m_Health);
        }
        finally
        {
            Engine.FrameTime = 1f / 60f;
        }

        trap.Release();
        Run(1.2f);
        // After release, the trap is expected at height 5.5, with spike 1 turned to 320° and rope
        // 2 shrunk to 0.3.
        Assert.Equal(5.5f, trap.transform.position.y, 2);
        Assert.Equal(320f, trap.m_Spike1.transform.eulerAngles.z, 1);
        Assert.Equal(0.3f, trap.m_Rope2.transform.localScale.y, 2);
        int health = auto.m_Health;
        Run(0.5f);
        // The raised trap no longer hurts the vehicle.
        Assert.Equal(health, auto.m_Health);
        // The released trap is free again, so the next spawn reuses it and makes it active.
        Assert.Same(trap, Spawn<ForestSpikeTrap>(Id.O_FOREST_SPIKE_TRAP, new Vector3(20f, 1f, 0f)));
        Assert.True(trap.m_Active);
    }
}
