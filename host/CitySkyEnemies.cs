using System;
using System.Collections.Generic;
using UnityEngine;
using static Scenes;
using Id = DynamicLoader.eObjectName;
using Shot = EnemyBullet.eBulletType;

// City's and Sky's enemies and hazards and Sky's boss Osa as their prefabs and the Sky scene hold them:
// pool templates under their map ids, the shots they take from BulletsCollector, and the devices the
// Sky scene places with the triggers that start them (FunctionCallTrigger; ClipEvent for a clip's event).
public static class CitySkyEnemies
{
    // (pool type, none for Osa's own missile pool; name, class, owner the hit is put down to, damage).
    static readonly (Shot?, string, Type, Id, int)[] s_Shots =
    {
        (Shot.BULLET_DRAGON_FIRE_BULLET, "DragonBullet", typeof(DragonBullet), Id.O_SKY_DRAGON, 30),
        (Shot.BULLET_DRONE_BULLET, "DroneBullet", typeof(PlantBullet), Id.O_CITY_DRONES, 5),
        (Shot.BULLET_DOUBLE_MONKEY_BULLET_TOP, "DoubleMonkeyBullet", typeof(PlantBullet), Id.O_CITY_DOUBLE_MONKEY, 30),
        (Shot.BULLET_CRANE_BOX, "CraneBox", typeof(CraneBox), Id.O_CITY_CRANE, 20),
        (Shot.BULLET_OSA_GUN_1, "OsaShot", typeof(EnemyBullet), Id.O_BOSS_OSA, 6),
        (Shot.BULLET_OSA_GUN_2, "OsaLaser", typeof(LaserBullet), Id.O_BOSS_OSA, 10),
        (null, "OsaMissile", typeof(EnemyBullet), Id.O_BOSS_OSA, 10),
    };

    static EnemyBullet[] s_Bullets;
    static GameObject s_Blast, s_MiniCarrot;

    public static GameObject[] Templates()
    {
        s_Bullets = Array.ConvertAll(s_Shots, s => Part(s.Item2, null, s.Item3, s.Item4, s.Item5));
        ((DragonBullet)s_Bullets[0]).m_Trail = Add<ParticleSystem>("Trail", s_Bullets[0].transform);
        ((PlantBullet)s_Bullets[1]).m_BulletSpeed = 10f;
        s_Bullets[3].gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        s_Bullets[4].gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
        // The laser is a ray, no collider; its clip casts the beam (Spawn) 0.6 s in.
        UnityEngine.Object.DestroyImmediate(s_Bullets[5].GetComponent<BoxCollider2D>());
        ((LaserBullet)s_Bullets[5]).m_LaserEffects = new LaserEffect[0];
        ClipEvent beam = s_Bullets[5].gameObject.AddComponent<ClipEvent>();
        beam.m_Function = "Spawn";
        beam.m_Time = 0.6f;

        Mosquito mosquito = Foe<Mosquito>("Mosquito", Id.O_CITY_MOSQUITO);
        // It rides a wave path from where it appears; the dragon's and drones' own moves set their whole position.
        mosquito.m_MovePatterns = new[] { new Enemy.MovePattern { m_MoveCurve = Curves.eCurves.CURVE_WAVE, m_MoveSpeed = 1f } };
        // The mouth's up is the head's back axis, the one the dragon turns to the auto.
        Dragon dragon = Foe<Dragon>("Dragon", Id.O_SKY_DRAGON);
        dragon.m_FireEffect = Add<ParticleSystem>("Fire", dragon.transform);
        dragon.m_MidPosition = Point("Mid", dragon.transform, 0f, 0f, 0f);
        dragon.m_BulletSpawnPosition = Point("Mouth", dragon.transform, -1.5f, 0f, 90f);
        // A gun's barrel is its -up; the muzzle turns the shot so its -right (PlantBullet's way) follows it.
        Drones drones = Foe<Drones>("Drones", Id.O_CITY_DRONES);
        drones.m_Gun1 = Make("Gun1", drones.transform, typeof(SpriteRenderer));
        drones.m_Gun2 = Make("Gun2", drones.transform, typeof(SpriteRenderer));
        drones.m_BulletPosition_1 = Point("Muzzle1", drones.m_Gun1.transform, 0f, -1f, 90f);
        drones.m_BulletPosition_2 = Point("Muzzle2", drones.m_Gun2.transform, 0f, -1f, 90f);
        drones.m_MuzzleFire = new[] { Flash(drones.m_BulletPosition_1), Flash(drones.m_BulletPosition_2) };
        DoubleMonkey monkey = Foe<DoubleMonkey>("DoubleMonkey", Id.O_CITY_DOUBLE_MONKEY);
        monkey.m_TopMonkey = Make("TopMonkey", monkey.transform, typeof(SpriteRenderer));
        monkey.m_PistonTop = Make("PistonTop", monkey.transform, typeof(SpriteRenderer));
        monkey.m_BulletPosition = Point("Muzzle", monkey.m_PistonTop.transform, -1.5f, -1.5f, 0f);
        monkey.m_MuzzleFire = Flash(monkey.m_BulletPosition);

        Crane crane = Template("Crane", Id.O_CITY_CRANE, typeof(Crane)).GetComponent<Crane>();
        crane.m_Pin = Make("Pin", crane.transform, typeof(SpriteRenderer));
        crane.m_BoxPosition = Point("BoxPosition", crane.m_Pin.transform, 0f, -0.6f, 0f);
        // A balloon mine (an obstacle to shots); the editor's Reset saved its own card as the parent card.
        HitBlastObject blast = Template("Balloon", Id.O_SKY_BALLOON, typeof(SpriteRenderer), typeof(HitBlastObject)).GetComponent<HitBlastObject>();
        blast.tag = "Obstacles";
        blast.gameObject.layer = ObstaclesLayer;
        blast.m_BoxCollider = blast.GetComponent<BoxCollider2D>();
        blast.m_SpriteRenderer = blast.GetComponent<SpriteRenderer>();
        blast.m_EffectSpawnPosition = blast.m_TextSpawnPosition = blast.transform;
        blast.m_ParentIDCard = blast.GetComponent<ObjectIDCard>();
        blast.m_ImpactEffect = ExplosionEffect.eExplosionEffect.EFFECT_PLANT_BULLET_EXPLOSION;

        // The bulb's blast and the carrot's pieces hurt what they touch (Damager), under their own card.
        s_Blast = Template("BulbBlast", Id.O_CITY_BULB, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken), typeof(Damager));
        s_Blast.GetComponent<ParticleSystem>().loop = false;
        s_Blast.GetComponent<ParticleSystem>().duration = 0.5f;
        s_Blast.GetComponent<BoxCollider2D>().size = new Vector2(5f, 5f);
        s_Blast.GetComponent<Damager>().m_Damage = 20;
        s_MiniCarrot = Template("MiniCarrot", Id.O_BOSS_RABBIT, typeof(Rigidbody2D), typeof(Damager));
        s_MiniCarrot.GetComponent<Damager>().m_Damage = 10;
        return new[] { mosquito.gameObject, dragon.gameObject, drones.gameObject, monkey.gameObject, crane.gameObject, blast.gameObject };
    }

    // The level's share: the shots pooled for the templates; on Sky the scene's devices and Osa.
    public static void Level(LevelSelect.eLevels world, BulletsCollector bullets)
    {
        List<BulletsCollector.BulletCollection> pools = new List<BulletsCollector.BulletCollection>(bullets.m_BulletCollections);
        for (int i = 0; i < s_Shots.Length; i++)
        {
            if (s_Shots[i].Item1 != null)
            {
                pools.Add(new BulletsCollector.BulletCollection { m_BulletType = s_Shots[i].Item1.Value, m_BulletPrefab = s_Bullets[i] });
            }
        }
        bullets.m_BulletCollections = pools.ToArray();
        if (world != LevelSelect.eLevels.LEVEL_SKY)
        {
            return;
        }
        Make("EnemiesLog", null, typeof(EnemiesLog));
        DangerDevice device = Add<DangerDevice>("DangerDevice", null, typeof(SpriteRenderer));
        device.transform.position = new Vector3(125f, 0f, 0f);
        device.m_ExplosionEffect = s_Blast;
        Starter(device, "StartExploding", 115f);
        Carrot carrot = Add<Carrot>("Carrot", null, typeof(Rigidbody2D), typeof(SpriteRenderer));
        carrot.transform.position = new Vector3(165f, 5f, 0f);
        carrot.GetComponent<Rigidbody2D>().isKinematic = true;
        carrot.m_MiniCarrotPrefab = s_MiniCarrot;
        Starter(carrot, "StartCarroting", 152f);
        // A sticky bomb floating where the stage's first dragon flies past.
        Bomb bomb = Add<Bomb>("Bomb", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        bomb.transform.position = new Vector3(195f, 2.5f, 0f);
        bomb.GetComponent<Rigidbody2D>().gravityScale = 0f;
        bomb.GetComponent<BoxCollider2D>().isTrigger = true;
        bomb.m_BlastTime = 0.5f;

        // Osa waits inactive under a BossActivator at x 200 (as City's Monkey) for the spawn at (255, 2). Gun 1
        // shoots along its muzzle's right at the halted auto (225, -1); the laser hangs within its 20-unit ray.
        Osa osa = BossStage<Osa>(Id.O_BOSS_OSA, 2f, typeof(SpriteRenderer));
        Transform t = osa.transform;
        osa.m_Gun1 = Gun("Gun1", t, -3f, -1.5f, 183f, Shot.BULLET_OSA_GUN_1);
        osa.m_Gun2 = Gun("Gun2", t, -10f, -3f, 90f, Shot.BULLET_OSA_GUN_2);
        osa.m_Gun3 = Gun("Gun3", t, -3f, 1f, 180f, Shot.BULLET_OSA_GUN_1);
        osa.m_Chicken = Make("Chicken", t, typeof(SpriteRenderer));
        BossMissileMachine machine = Add<BossMissileMachine>("MissileMachine", t, typeof(BossBulletsCollector), typeof(SpriteRenderer));
        machine.transform.localPosition = new Vector3(-1f, 3.5f, 0f);
        machine.m_Missiles = machine.GetComponent<BossBulletsCollector>();
        machine.m_Missiles.m_BulletPrefab = s_Bullets[6];
        machine.m_MissileSpawnPositions = new[] { Point("Tube0", machine.transform, -1f, 0.5f, 0f), Point("Tube1", machine.transform, -1f, -0.5f, 0f) };
        osa.m_MissileMachine = machine;
        osa.m_BossAlienShip = Add<BossAlienShip>("AlienShip", t, typeof(SpriteRenderer));
        osa.m_BossAlienShip.transform.localPosition = new Vector3(-15f, 4f, 0f);
        BossAlienCreature alien = Part<BossAlienCreature>("AlienCreature", osa.m_BossAlienShip.transform, 0);
        alien.m_BombSpawnPosition = Point("Hand", alien.transform, -0.5f, 0f, 0f);
        alien.m_BossAlienCreatureBullet = Part<EnemyBullet>("AlienBullet", alien.m_BombSpawnPosition, 20);
        osa.m_BossAlienShip.m_BossAlienCreature = alien;
    }

    static T Foe<T>(string name, Id id) where T : Enemy
    {
        T e = Template(name, id, typeof(Rigidbody2D), typeof(T)).GetComponent<T>();
        e.tag = "Enemy";
        e.gameObject.layer = EnemyLayer;
        e.GetComponent<Rigidbody2D>().isKinematic = true;
        e.m_MovePatterns = new Enemy.MovePattern[0];
        return e;
    }

    // A pooled root: its map id card and a 2x2 trigger box.
    static GameObject Template(string name, Id id, params Type[] comps)
    {
        GameObject go = Engine.CreatePrefab(name, typeof(ObjectIDCard), typeof(BoxCollider2D));
        go.GetComponent<ObjectIDCard>().m_ObjectID = id;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        Array.ForEach(comps, t => go.AddComponent(t));
        return go;
    }

    // An enemy shot, kept for reuse (not deleted): a prefab, or a part under parent waiting free (inactive).
    static EnemyBullet Part(string name, Transform parent, Type type, Id owner, int damage)
    {
        GameObject go = parent == null ? Engine.CreatePrefab(name, typeof(BoxCollider2D), type) : Make(name, parent, typeof(BoxCollider2D), type);
        EnemyBullet b = (EnemyBullet)go.GetComponent(type);
        b.GetComponent<BoxCollider2D>().isTrigger = true;
        go.layer = EnemyBulletLayer;
        if (parent != null)
        {
            go.SetActive(false);
        }
        b.m_Delete = false;
        b.m_Owner = owner;
        b.m_Damage = damage;
        return b;
    }

    static T Part<T>(string name, Transform parent, int damage) where T : EnemyBullet
    {
        return (T)Part(name, parent, typeof(T), Id.O_BOSS_OSA, damage);
    }

    static EnemyGun Gun(string name, Transform parent, float x, float y, float angle, Shot type)
    {
        EnemyGun gun = Add<EnemyGun>(name, parent, typeof(SpriteRenderer));
        gun.transform.localPosition = new Vector3(x, y, 0f);
        gun.m_BulletType = type;
        gun.m_BulletPosition = Point("Muzzle", gun.transform, 0f, 0f, angle);
        gun.m_MuzzleFire = Flash(gun.m_BulletPosition);
        return gun;
    }

    static Transform Point(string name, Transform parent, float x, float y, float angle)
    {
        Transform p = Make(name, parent).transform;
        p.localPosition = new Vector3(x, y, 0f);
        p.localRotation = Quaternion.Euler(0f, 0f, angle);
        return p;
    }

    static MuzzleFire Flash(Transform parent)
    {
        MuzzleFire m = Add<MuzzleFire>("MuzzleFire", parent, typeof(SpriteRenderer));
        m.GetComponent<SpriteRenderer>().enabled = false;
        return m;
    }

    // The scene's trigger across the road that calls the device's method as the auto drives in.
    static void Starter(MonoBehaviour target, string function, float x)
    {
        FunctionCallTrigger f = Add<FunctionCallTrigger>(function + "Trigger", null, typeof(BoxCollider2D));
        f.transform.position = new Vector3(x, 0f, 0f);
        f.GetComponent<BoxCollider2D>().isTrigger = true;
        f.GetComponent<BoxCollider2D>().size = new Vector2(1f, 30f);
        f.m_TargetObject = target;
        f.m_FunctionName = function;
    }
}

// Logs what hit the auto, and Osa's phases: health, guns, missile machine, alien ship and its creature.
public class EnemiesLog : MonoBehaviour
{
    int m_Health = -1;
    string m_Boss;
    Osa m_Osa;
    Dictionary<object, bool> m_On = new Dictionary<object, bool>();

    void LateUpdate()
    {
        Vehicle v = Game.Instance.m_PlayerVehicle;
        if (m_Health != -1 && v.m_Health < m_Health)
        {
            Debug.Log("[host] " + v.m_LastDamager + " hit the auto: health " + m_Health + " -> " + v.m_Health);
        }
        m_Health = v.m_Health;
        m_Osa = m_Osa != null ? m_Osa : FindObjectOfType<Osa>();
        if (m_Osa == null)
        {
            return;
        }
        foreach (EnemyGun gun in new[] { m_Osa.m_Gun1, m_Osa.m_Gun2, m_Osa.m_Gun3 })
        {
            Note(gun, gun.m_MuzzleFire.GetComponent<SpriteRenderer>().enabled, gun.name + " fires " + gun.m_BulletType);
        }
        BossAlienCreature alien = m_Osa.m_BossAlienShip.m_BossAlienCreature;
        Note(alien, alien.isActiveAndEnabled && !alien.m_Destroyed, "alien creature drops from the ship");
        Note(alien.m_BossAlienCreatureBullet, !alien.m_BossAlienCreatureBullet.m_Destroyed, "alien creature throws its bullet");
        Note(m_Osa.m_MissileMachine, Array.Exists(FindObjectsOfType<EnemyBullet>(), b => b.name.StartsWith("OsaMissile") && !b.m_Destroyed), "missile machine fires");
        string s = "[host] Osa " + (m_Osa.m_Active ? "active" : "inactive") + " health " + (int)(m_Osa.GetHealthPercentage() * 10) * 10
            + "% missile machine " + (m_Osa.m_MissileMachine.m_In ? "in" : "out") + ", alien ship " + (m_Osa.m_BossAlienShip.m_In ? "in" : "out");
        if (s != m_Boss)
        {
            Debug.Log(m_Boss = s);
        }
    }

    void Note(object part, bool on, string what)
    {
        if (on && !(m_On.TryGetValue(part, out bool was) && was))
        {
            Debug.Log("[host] Osa " + what);
        }
        m_On[part] = on;
    }
}
