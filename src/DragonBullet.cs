/*
 * Pooled fire bullet whose Fire only starts its trail particles; the trail stops on respawn and on
 * destroy.
 */
using UnityEngine;
using DG.Tweening;
public class DragonBullet : EnemyBullet
{
    public ParticleSystem m_Trail;
    public override void Fire(Vector3 dir)
    {
        m_Trail.Play();
    }
    public void EnableTrail()
    {
    }
    public override void Respawn()
    {
        m_Trail.Stop();
        base.Respawn();
    }
    public override void Destroy()
    {
        m_Trail.Stop();
        base.Destroy();
        
    }
}
