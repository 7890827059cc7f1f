/*
 * Enemy carrying two guns that dives, fires a volley and pulls away on a scripted coroutine, while
 * both guns keep swinging toward the player. Activate restarts the Mover coroutine by name and Die
 * stops it, with DOKill clearing any move tween in both cases. FixedUpdate only aims the guns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Drones : Enemy
{
    public GameObject m_Gun1;
    public GameObject m_Gun2;

    public Transform m_BulletPosition_1;
    public Transform m_BulletPosition_2;

    public MuzzleFire[] m_MuzzleFire;

    Vector3 m_MoveDir;
    public override void Activate()
    {
        base.Activate();
        
        transform.DOKill();
        m_MuzzleFire[0].Hideme();
        m_MuzzleFire[1].Hideme();

        // Stopping before starting keeps a reactivated pooled drone from running two Mover
        // coroutines at once.
        StopCoroutine("Mover");
        StartCoroutine("Mover");
    }

    public override void Die()
    {
        StopCoroutine("Mover");
        transform.DOKill();
        base.Die();
    }
    IEnumerator Mover()
    {
        m_MoveDir.x = 1;
        m_MoveDir.y = -10;
        transform.DOMove(transform.position + m_MoveDir, 1);
        // The wait outlasts the 1 s dive, so the volley comes from the lowered position. The climb
        // back is not awaited and the coroutine ends there.
        yield return new WaitForSeconds(1.2f);
        Fire();

        m_MoveDir.x = -10;
        m_MoveDir.y = 10;
        transform.DOMove(transform.position + m_MoveDir, 1);
        
    }
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.8f, 0.3f);
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
    
    void RotatetoFacePlayer(GameObject objectToRotate)
    {

        Vector3 newDir = (Game.Instance.m_PlayerVehicle.transform.position - objectToRotate.transform.position).normalized;
        float rotAmount = Vector2.Angle(-objectToRotate.transform.up, newDir);
        float sign = Vector3.Cross(-objectToRotate.transform.up, newDir).z;

        // Turns only 30% of the remaining angle each fixed step, easing the aim. A gun 40° off
        // turns 12°, leaving 28°, then turns 8.4°.
        objectToRotate.transform.Rotate(0, 0, rotAmount * Mathf.Sign(sign) * 0.3f);
    }

    void Fire()
    {
        PlaySound(m_FireSound);

        EnemyBullet bullet = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_DRONE_BULLET);
        bullet.m_Damage = 5;
        bullet.transform.parent = m_BulletPosition_1;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;

        bullet.transform.parent = null;
        // The same muzzle-copy step runs for each gun, and each of the two bullets deals 5.
        bullet.Fire(bullet.transform.right);

        m_MuzzleFire[0].Muzzle();

        bullet = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_DRONE_BULLET);
        bullet.m_Damage = 5;
        bullet.transform.parent = m_BulletPosition_2;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;

        bullet.transform.parent = null;
        bullet.Fire(bullet.transform.right);
        m_MuzzleFire[1].Muzzle();
    }
    public override void FixedUpdate()
    {
        if (m_Dead)
        {
            return;
        }
        if (m_Active)
        {
            RotatetoFacePlayer(m_Gun1);
            RotatetoFacePlayer(m_Gun2);
        }
    }
}
