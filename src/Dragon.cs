/*
 * Flying enemy that drifts left while bobbing, turns toward the player and breathes one fire
 * bullet when the horizontal gap falls below 12 units. FixedUpdate turns it every physics step
 * until it fires. After that, m_Fired stops both turning and firing until the next Activate.
 */
using UnityEngine;
using DG.Tweening;
public class Dragon : Enemy
{
    public ParticleSystem m_FireEffect;
    public Transform m_MidPosition;

    public Transform m_BulletSpawnPosition;

    bool m_Fired = false;

    public override void Activate()
    {
        base.Activate();
        m_Fired = false;
        MoveForward();
        Wobble();
    }

    void Wobble()
    {
        // Infinite yoyo: it rises 2 units over 1 s, falls back and repeats.
        transform.DOMoveY(transform.position.y + 2.0f, 1.0f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.7f, 0.5f, 0.2f);
        Gizmos.DrawSphere(transform.position, 1);
    }
    void RotatetoFacePlayer()
    {
        
        Vector3 newDir = (Game.Instance.m_PlayerVehicle.transform.position - m_MidPosition.position).normalized;
        // Unsigned angle between the mouth direction (negative right of m_MidPosition) and the
        // player. The z of the cross product gives the turn direction, so each step closes the
        // whole gap at once.
        float rotAmount = Vector2.Angle(-m_MidPosition.right, newDir);
        float sign = Vector3.Cross(-m_MidPosition.right, newDir).z;
        
        transform.Rotate(0, 0, rotAmount * Mathf.Sign(sign));
    }

    void Fire()
    {
        m_FireEffect.Play();
        SoundManager.Instance.PlayClip(m_FireSound);
        EnemyBullet bullet = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_DRAGON_FIRE_BULLET);
        
        bullet.Respawn();
        bullet.transform.position = m_BulletSpawnPosition.position;
        bullet.transform.rotation = m_BulletSpawnPosition.rotation;

        bullet.transform.DOKill();
        // The bullet's own tween carries it 10 units along the spawn point's up axis in 0.5 s. The
        // DOKill above first drops any tween left over from the bullet's previous pooled use.
        bullet.transform.DOMove(bullet.transform.position + m_BulletSpawnPosition.up * 10, 0.5f).SetEase(Ease.Linear);
        bullet.Fire(m_BulletSpawnPosition.up);

    }

    public override void FixedUpdate()
    {
        if (m_Dead)
        {
            return;
        }
        base.FixedUpdate();
        if (m_Active)
        {
            if (m_Fired)
            {
                return;
            }
            float dist = Game.Instance.m_PlayerVehicle.transform.position.x - transform.position.x;
            dist = dist > 0 ? dist : -dist;
            RotatetoFacePlayer();
            if (dist < 12)
            {
                Fire();
                m_Fired = true;
               
            }
        }
    }
}
