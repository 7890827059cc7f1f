/*
 * An EnemyBullet that fires its own bullet, but only once that bullet is destroyed. Fire plays a
 * sound, respawns the bullet at the bomb spawn point and tweens it in 0.5 s to the player
 * vehicle's position. That target is taken at the moment of firing, so the bullet does not follow
 * later movement.
 */
using UnityEngine;

public class BossAlienCreature : EnemyBullet
{
    public Transform m_BombSpawnPosition;
    public EnemyBullet m_BossAlienCreatureBullet;

    public SoundManager.eSounds m_FireSound;

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.3f,0.5f,1);
        Gizmos.DrawSphere(transform.position, 0.3f);
    }

    public virtual void Fire()
    {
        if (!m_BossAlienCreatureBullet.m_Destroyed)
            return;

        PlaySound(m_FireSound);

        m_BossAlienCreatureBullet.Respawn();
        m_BossAlienCreatureBullet.transform.parent = m_BombSpawnPosition.transform;
        m_BossAlienCreatureBullet.transform.localPosition = Vector3.zero;

        iTween.MoveTo(m_BossAlienCreatureBullet.gameObject, iTween.Hash("position", Game.Instance.m_PlayerVehicle.transform.position,"time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
    }
}
