using UnityEngine;

/// <summary>
/// Osa's missile launcher. It waits 10 units above its rest pose until BringIn drops it in; each
/// Fire then sends one missile from every launch tube at the player's current position.
/// </summary>
public class BossMissileMachine : MonoBehaviour
{
    public BossBulletsCollector m_Missiles;
    public Transform[] m_MissileSpawnPositions;
    public float m_FlightTime = 1.5f;
    public SoundManager.eSounds m_FireSound = SoundManager.eSounds.LEVEL_SOUND_NONE;

    public bool m_In = false;

    Vector3 m_StartPosition;

    void Awake()
    {
        // Taken in Awake, so a Reset from the boss before Start still knows the rest pose.
        m_StartPosition = transform.localPosition;
        Hide();
    }

    public void BringIn()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", m_StartPosition, "time", 1f, "islocal", true));
        m_In = true;
    }

    public void Reset()
    {
        iTween.Stop(gameObject);
        Hide();
        m_In = false;
    }

    void Hide()
    {
        Vector3 pos = m_StartPosition;
        pos.y += 10;
        transform.localPosition = pos;
    }

    public void Fire()
    {
        Vector3 target = Game.Instance.m_PlayerVehicle.transform.position;
        for (int i = 0; i < m_MissileSpawnPositions.Length; i++)
        {
            EnemyBullet missile = m_Missiles.GetFreeBullet();
            // Every missile still in flight keeps its slot; the rest of this volley is skipped.
            if (missile == null)
                return;

            Vector3 start = m_MissileSpawnPositions[i].position;
            Vector3 dir = (target - start).normalized;
            missile.transform.parent = null;
            missile.transform.position = start;
            // Nose (right axis) toward the target.
            missile.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            missile.Fire(dir);
            iTween.MoveTo(missile.gameObject, iTween.Hash("position", target, "time", m_FlightTime, "easetype", iTween.EaseType.easeInQuad));
        }
        SoundManager.Instance.PlayClip(m_FireSound);
    }
}
