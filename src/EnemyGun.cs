using UnityEngine;

/// <summary>
/// Boss gun: each Fire launches one pooled bullet of m_BulletType from m_BulletPosition along the
/// muzzle's right axis with the given impulse.
/// </summary>
public class EnemyGun : MonoBehaviour
{
    public EnemyBullet.eBulletType m_BulletType = EnemyBullet.eBulletType.BULLET_OSA_GUN_1;
    public Transform m_BulletPosition;
    public MuzzleFire m_MuzzleFire;

    public void Fire(float force)
    {
        EnemyBullet bullet = BulletsCollector.Instance.GetBullet(m_BulletType);
        if (bullet == null)
            return;

        // Parenting to the muzzle copies its pose; unparenting keeps it, so the bullet flies free.
        bullet.transform.parent = m_BulletPosition;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;
        bullet.transform.parent = null;

        Vector3 dir = bullet.transform.right;
        bullet.Fire(dir);

        // The gun's impulse replaces whatever the bullet's own Fire gave it.
        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.isKinematic = false;
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
            rb.AddForce((Vector2)dir * force, ForceMode2D.Impulse);
        }

        if (m_MuzzleFire != null)
            m_MuzzleFire.Muzzle();
    }
}
