using System;
using UnityEngine;
using Id = DynamicLoader.eObjectName;
using Shot = EnemyBullet.eBulletType;

// The Ocean and Forest enemies and hazards the maps place, as their prefabs would be: the type's class
// on a pooled root (ID card, 2x2 box, kinematic body), a child part for each transform, sprite or
// object field its file declares (named after the field), and the shots they take from BulletsCollector.
public static class OceanForestEnemies
{
    // (name, map id, class). The enum names no fox: it stands under the forest creature's id.
    static readonly (string, Id, Type)[] s_Enemies =
    {
        ("Pig", Id.O_PIG, typeof(Pig)),
        ("Eel", Id.O_EEL, typeof(Eel)),
        ("JellyFish", Id.O_JELLYFISH, typeof(JellyFish)),
        ("Piranha", Id.O_PIRANHA, typeof(Piranha)),
        ("Fox", Id.O_FOREST_CREATURE, typeof(Fox)),
        ("Hippo", Id.O_HIPPO, typeof(Hippo)),
        ("ForestSpikeTrap", Id.O_FOREST_SPIKE_TRAP, typeof(ForestSpikeTrap)),
    };

    // (pool type, owner the hit is put down to, class, box size).
    static readonly (Shot, Id, Type, float)[] s_Shots =
    {
        (Shot.BULLET_PIRANHA_EGG, Id.O_PIRANHA, typeof(PiranaEgg), 3f),
        (Shot.BULLET_BABY_PIRANHA, Id.O_PIRANHA, typeof(BabyPirana), 1f),
        (Shot.BULLET_PUMPKIN, Id.O_HIPPO, typeof(Pumpkin), 2f),
    };

    static EnemyBullet[] s_Bullets;

    public static GameObject[] Templates()
    {
        s_Bullets = Array.ConvertAll(s_Shots, s =>
        {
            EnemyBullet b = (EnemyBullet)Scenes.Area(Engine.CreatePrefab(s.Item3.Name, s.Item3), s.Item4, s.Item4, Vector3.zero).GetComponent(s.Item3);
            b.gameObject.layer = Scenes.EnemyBulletLayer;
            b.m_Owner = s.Item2;
            b.m_Delete = false;
            return b;
        });
        ((PiranaEgg)s_Bullets[0]).m_BabyPiranaPrefab = (BabyPirana)s_Bullets[1];

        GameObject[] t = Array.ConvertAll(s_Enemies, e =>
        {
            GameObject go = Scenes.Area(Engine.CreatePrefab(e.Item1, typeof(ObjectIDCard), e.Item3), 2f, 2f, Vector3.zero);
            go.GetComponent<ObjectIDCard>().m_ObjectID = e.Item2;
            if (go.GetComponent(e.Item3) is Enemy enemy)
            {
                go.tag = "Enemy";
                go.layer = Scenes.EnemyLayer;
                enemy.m_MovePatterns = new Enemy.MovePattern[0];
            }
            return go;
        });
        Piranha piranha = t[3].GetComponent<Piranha>();
        piranha.m_PiranaEgg = s_Bullets[0].gameObject;
        // Its swim clip's events glow the piranha dark and back.
        ClipEvent glow = piranha.gameObject.AddComponent<ClipEvent>();
        glow.m_Function = "Glow";
        glow.m_Time = 0.5f;
        for (int i = 0; i < t.Length; i++)
        {
            Scenes.Fill(t[i].GetComponent(s_Enemies[i].Item3), null);
        }

        // A trigger 8 before the pig, on its own body, starts it afresh as the auto drives in (ActivateEnemy).
        ActivateEnemy wake = Scenes.Add<ActivateEnemy>("Activator", t[0].transform);
        Scenes.Area(wake.gameObject, 1f, 30f, new Vector3(-8f, 0f, 0f));
        wake.m_Enemy = t[0].GetComponent<Enemy>();

        // The trap blocks shots as an obstacle; its two spikes hang over the road and hurt (Damager).
        ForestSpikeTrap trap = t[6].GetComponent<ForestSpikeTrap>();
        trap.tag = "Obstacles";
        trap.gameObject.layer = Scenes.ObstaclesLayer;
        foreach (GameObject spike in new[] { trap.m_Spike1, trap.m_Spike2 })
        {
            BoxCollider2D box = spike.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.8f, 2f);
            spike.AddComponent<Damager>();
            spike.transform.localPosition = new Vector3(spike == trap.m_Spike1 ? -0.5f : 0.5f, -1f, 0f);
        }
        // The third and sixth shots crack the trap's frame and the tenth breaks it (DamageStateObject).
        DamageStateObject frame = trap.gameObject.AddComponent<DamageStateObject>();
        Scenes.Fill(frame, null);
        frame.m_DamageStateSprites = Array.ConvertAll(new[] { "TrapWhole", "TrapCracked", "TrapBroken" }, n => new Sprite { name = n });
        frame.m_Image.sprite = frame.m_DamageStateSprites[0];
        t[5].GetComponent<Hippo>().m_SpawnPosition.localPosition = new Vector3(0f, -1f, 0f);
        return t;
    }

    // A level's pools of these shots (BulletsCollector fills them on Start).
    public static BulletsCollector.BulletCollection[] Bullets()
    {
        return Array.ConvertAll(s_Bullets, b => new BulletsCollector.BulletCollection { m_BulletType = s_Shots[Array.IndexOf(s_Bullets, b)].Item1, m_BulletPrefab = b });
    }
}
