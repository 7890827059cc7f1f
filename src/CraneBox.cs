/*
 * Crane box that clears any leftover tween on respawn and, when fired, slides four times the given
 * direction in local space over 0.5 s.
 */
using UnityEngine;

public class CraneBox : EnemyBullet
{
    public override void Respawn()
    {
        iTween.Stop(gameObject);
        base.Respawn();
    }

    public override void Fire(Vector3 dir)
    {
        iTween.MoveBy(gameObject, iTween.Hash("amount", dir * 4f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "islocal", true));
    }
}
