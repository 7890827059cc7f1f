/*
 * Turret enemy that slides left and fires one bullet at the player once the horizontal gap drops
 * under 14 units, with a piston kick as recoil. Activate resets the one-shot flag, the muzzle
 * flash and the piston pose, so a pooled instance can fire again. FixedUpdate polls the distance
 * and calls Fire once per activation.
 */
using UnityEngine;
using DG.Tweening;

public class DoubleMonkey : Enemy
{
    public Transform m_BulletPosition;

    public GameObject m_TopMonkey;

    public GameObject m_PistonTop;
    /// <summary>
    /// Rest height of the piston. Activate snaps back to it, and the recoil tween in Fire returns
    /// to the same 2.3.
    /// </summary>
    Vector3 m_PistonTopSpawnPosition = new Vector3(0, 2.3f , 0);

    bool m_Fired = false;

    public MuzzleFire m_MuzzleFire;

    public override void Activate()
    {
        base.Activate();
        m_Fired = false;
        m_MuzzleFire.Hideme();
        m_PistonTop.transform.localPosition = m_PistonTopSpawnPosition;
        m_TopMonkey.gameObject.SetActive(true);
        MoveForward();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.1f, 0, 0.8f);
        Gizmos.DrawSphere(transform.position, 0.5f);
    }

    void Fire()
    {
        EnemyBullet bullet = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_DOUBLE_MONKEY_BULLET_TOP);
        bullet.m_Damage = 30;
        // Parenting to the muzzle with a zero local pose copies its position and rotation.
        // Unparenting then frees the bullet to fly along its own right axis.
        bullet.transform.parent = m_BulletPosition;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;

        bullet.transform.parent = null;
        bullet.Fire(bullet.transform.right);
        m_MuzzleFire.Muzzle();

        PlaySound(m_FireSound);

        m_PistonTop.transform.DOLocalMoveY(1.8f, 0.3f).SetEase(Ease.OutExpo);
        // The 0.4 s delay outlasts the 0.3 s drop to 1.8, so the return begins only after the drop
        // ends.
        m_PistonTop.transform.DOLocalMoveY(2.3f, 0.3f).SetEase(Ease.OutExpo).SetDelay(0.4f);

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
            // Absolute value, so the player counts on either side.
            dist = dist > 0 ? dist : -dist;
            if (dist < 14)
            {
                Fire();
                m_Fired = true;
            }
        }
    }
}
