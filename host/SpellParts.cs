using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using static Scenes;

// The spell prefabs the project's Resources hold ("Spells/TRIPLE FIRE"...): the spell's class on a
// root, a child part for each object field its file declares (named after the field), a body that
// Assemble scales in, and the trigger areas and prefabs the file acts through.
public static class SpellParts
{
    // By eSpells value; RADAR has no file of its own and keeps the base class.
    static readonly Type[] s_Classes =
    {
        typeof(Bomber), typeof(Chakra), typeof(Shield), typeof(TripleFire), typeof(Companion), typeof(DiamondGun), typeof(SuckerGun),
        typeof(Magneto), typeof(Despicable), typeof(Fixit), typeof(GasPipe), typeof(Spells), typeof(Jetpack), typeof(HealthMachine),
    };

    public static void Register(Bullet bullet)
    {
        for (int i = 0; i < s_Classes.Length; i++)
        {
            SpellManager.eSpells type = (SpellManager.eSpells)i;
            Spells spell = (Spells)Engine.CreatePrefab(type.ToString(), s_Classes[i]).GetComponent(s_Classes[i]);
            spell.m_SpellType = type;
            Add<SpellEffect>("SpellEffect", spell.transform, typeof(ParticleSystem));
            GameObject body = Make("Body", spell.transform, typeof(SpriteRenderer), typeof(SpriteScaler));
            spell.m_Order = new[] { new Spells.SpellsDefine { m_Item = body, m_Time = 0.3f, m_Delay = 0f } };
            Fill(spell, bullet);
            switch (spell)
            {
                // Bomber's waves, Chakra and DiamondGun act through Chakkar parts that cut what they touch.
                case Bomber b:
                    b.m_WavePrefab = Area(Engine.CreatePrefab("Wave", typeof(Chakkar)), 2f, 6f, Vector3.zero);
                    break;
                case Chakra _:
                case DiamondGun _:
                    Area(body, 4f, 4f, new Vector3(4f, 0f, 0f)).AddComponent<Chakkar>();
                    break;
                case Shield _:
                    Area(spell.gameObject, 6f, 4f, Vector3.zero);
                    break;
                case TripleFire f:
                    f.m_OneBulletTime = 0.25f;
                    break;
                // The beam is cast along its forward (z) axis, so it is turned to point ahead.
                case SuckerGun s:
                    s.m_LightingBeams[0].transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                    break;
                case Magneto m:
                    Area(m.m_EnemyDetector.gameObject, 16f, 8f, new Vector3(8f, 0f, 0f));
                    Area(m.m_EnemyBulletsDetector.gameObject, 16f, 8f, new Vector3(8f, 0f, 0f));
                    Area(m.m_Magnet.gameObject, 2f, 2f, new Vector3(1.5f, 0f, 0f)).AddComponent<Magnet>();
                    m.m_MiddlePosition.localPosition = new Vector3(3f, 0f, 0f);
                    break;
                case Despicable d:
                    d.m_Gun.transform.localPosition = new Vector3(0.978f, 0f, 0f);
                    DespicableBullet shot = Engine.CreatePrefab("DespicableBullet", typeof(Rigidbody2D), typeof(DespicableBullet)).GetComponent<DespicableBullet>();
                    Area(shot.gameObject, 1f, 1f, Vector3.zero).GetComponent<Rigidbody2D>().mass = 0.05f;
                    shot.m_ExplosionEffectsInfo = new Bullet.ExplosionEffectsExtended[0];
                    shot.m_ParticleTrail = Add<ParticleSystem>("Trail", shot.transform);
                    shot.m_PoofEffect = Engine.CreatePrefab("Poof", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                    d.m_DespicableBullet = shot;
                    break;
            }
            Resources.Register("Spells/" + type.ToString().Remove(0, 6).Replace('_', ' '), spell.gameObject);
        }
    }
}

// Stands in for a scene EventTrigger's PointerEnter entry; the host's "hover <Name>" raises it.
public class PointerEnter : MonoBehaviour
{
    public UnityEvent m_OnEnter = new UnityEvent();
}

// On the auto: prints what a player would see spells do: enemies and obstacles going down ahead of
// the auto, its health going up or down, and hits the shielded auto shrugs off; and, as they change,
// the sprite of a damage-state object and where an enemy's path has taken it.
public class EffectLog : MonoBehaviour
{
    Dictionary<Component, bool> m_Down = new Dictionary<Component, bool>();
    Dictionary<Component, string> m_Said = new Dictionary<Component, string>();
    int m_Health = -1;

    void LateUpdate()
    {
        Vehicle v = GetComponent<Vehicle>();
        string on = " [" + string.Join(" ", SpellManager.Instance.m_SpellsNow) + "]";
        List<Component> all = new List<Component>(m_Down.Keys);
        all.AddRange(FindObjectsOfType<Enemy>());
        all.AddRange(FindObjectsOfType<Obstacle>());
        all.AddRange(FindObjectsOfType<Breaker>());
        foreach (Component c in all)
        {
            if (c != null)
            {
                Note(c, c is Enemy e ? e.m_Dead : c is Obstacle o ? o.m_Destroyed : ((Breaker)c).m_Broken, v, on);
            }
        }
        foreach (DamageStateObject d in FindObjectsOfType<DamageStateObject>())
        {
            Say(d, d.name + " shows " + (d.m_Image.enabled ? d.m_Image.sprite.name : "nothing: destroyed"));
        }
        foreach (Enemy e in FindObjectsOfType<Enemy>())
        {
            if (e.GetComponentInParent<CurveDefinition>() is CurveDefinition c)
            {
                Vector3 p = c.transform.position;
                Say(e, e.name + " rides its " + c.m_CurveType + " path, at (" + p.x.ToString("0") + ", " + p.y.ToString("0") + ")");
            }
        }
        if (m_Health != -1 && v.m_Health != m_Health)
        {
            Debug.Log("[host] health " + m_Health + " -> " + v.m_Health + on);
        }
        m_Health = v.m_Health;
    }

    void Note(Component c, bool down, Vehicle v, string on)
    {
        float ahead = c.transform.position.x - v.transform.position.x;
        if (down && m_Down.TryGetValue(c, out bool was) && !was && ahead > -3f)
        {
            Debug.Log("[host] " + c.name + (ahead > 3f ? " killed " + ahead.ToString("0.0") + " ahead of the auto" : " ran into the auto") + on);
        }
        m_Down[c] = down;
    }

    void Say(Component c, string s)
    {
        if (m_Said.GetValueOrDefault(c) != s)
        {
            Debug.Log("[host] " + (m_Said[c] = s));
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (GetComponent<Vehicle>().m_ShieldOn && (other.CompareTag("Enemy") || other.CompareTag("Obstacles")))
        {
            Debug.Log("[host] " + other.name + " hit the shielded auto: damage blocked, health " + GetComponent<Vehicle>().m_Health);
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        OnTriggerEnter2D(c.collider);
    }
}
