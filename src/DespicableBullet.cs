/*
 * Bullet that handles both enter and stay contacts the same way, so an overlapping enemy takes 200
 * damage on every physics step while the bullet carries on. An obstacle with a LockReleaseObject
 * gets Despicable, a poof effect, and the bullet dies. Other obstacles are passed through, and
 * bounds end the bullet.
 */
using UnityEngine;

public class DespicableBullet : Bullet
{
    public ParticleSystem m_ParticleTrail;
    public ParticleSystem m_PoofEffect;

    public override void OnTriggerStay2D(Collider2D other)
    {
        DoCollision(other);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        DoCollision(other);
    }

    public override void DoCollision(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            enemy.TakeDamage(200);
        }
        else if(other.CompareTag("Obstacles"))
        {
            LockReleaseObject lockRelease = other.GetComponent<LockReleaseObject>();
            if (lockRelease != null)
            {
                lockRelease.Despicable();
                SpawnExplosion();
                Die();
            }
        }
        else if (other.CompareTag("Bounds"))
        {
            Die();
        }
    }

    private void SpawnExplosion()
    {
        // The poof is parented under DynamicLoader and destroyed after 2 s.
        ParticleSystem explosion = Instantiate(m_PoofEffect);
        Destroy(explosion.gameObject, 2);
        explosion.transform.parent = DynamicLoader.Instance.transform;
        explosion.transform.position = transform.position;
        explosion.Play();
    }

    public void EnableParticleSystem()
    {
        m_ParticleTrail.gameObject.SetActive(true);
    }

    public override void Zoom(Vector3 dir)
    {
        base.Zoom(dir);

        // The trail is switched off at launch and back on 0.1 s later. CancelInvoke drops a
        // pending enable from an earlier Zoom.
        m_ParticleTrail.gameObject.SetActive(false);
        CancelInvoke("EnableParticleSystem");
        Invoke("EnableParticleSystem", 0.1f);
    }
}
