/*
 * Moves a ship that starts 10 units above its layout position and slides back down in 1 s on
 * BringIn. Reset puts it above again and reattaches the creature. Fire only runs when the creature
 * is destroyed. It respawns the creature at the ship's origin and drops it 6 units in 0.5 s,
 * calling FireBullet on arrival so the creature launches its bullet.
 */
using UnityEngine;

public class BossAlienShip : MonoBehaviour
{
    public BossAlienCreature m_BossAlienCreature;
    Vector3 m_StartPosition;

    public bool m_In = false;

    // Start is called before the first frame update
    void Start()
    {
		// Recorded before the offset is applied; BringIn and Reset both return to this value.
		m_StartPosition = transform.localPosition;

		Vector3 cpos = m_StartPosition;
		cpos.y += 10;
		transform.localPosition = cpos;
	}

    public void BringIn()
    {
		iTween.MoveTo(this.gameObject, iTween.Hash("position", m_StartPosition, "time", 1f,"islocal",true));
        m_In = true;
	}

    public void Reset()
    {
		Vector3 cpos = m_StartPosition;
		cpos.y += 10;
		transform.localPosition = cpos;
		ResetCreature();
		m_In = false;
    }

    public void ResetCreature()
    {
        m_BossAlienCreature.Respawn();
        m_BossAlienCreature.transform.parent = this.transform;
        m_BossAlienCreature.transform.localPosition = Vector3.zero;
    }

    public void Fire()
    {
        if (!m_BossAlienCreature.m_Destroyed)
            return;

		ResetCreature();

        m_BossAlienCreature.transform.localPosition = Vector3.zero;
		iTween.MoveBy(m_BossAlienCreature.gameObject, iTween.Hash("y", -6f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "islocal",true, "oncomplete","FireBullet","oncompletetarget",this.gameObject));
        // The 0.9 s delay leaves a 0.4 s pause after the 0.5 s drop and the shot before the
        // creature climbs back.
        iTween.MoveBy(m_BossAlienCreature.gameObject, iTween.Hash("y", 6f, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "islocal", true, "delay", 0.9f));
	}

    public void FireBullet()
    {
        m_BossAlienCreature.Fire();
    }
}
