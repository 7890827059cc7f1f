/*
 * Bombing enemy that drops a pumpkin bullet from m_SpawnPosition every half second while active.
 */
using UnityEngine;

public class Hippo : Enemy 
{
	public Transform m_SpawnPosition;
	private float m_Timer;
	
	void OnDrawGizmos() 
    {
        Gizmos.color = new Color(0, 1, 0.3f);
        Gizmos.DrawSphere(transform.position, 1f);
    }
    public override void Activate()
    {
    	base.Activate();
    	// Resetting the timer makes the first drop come 0.5 s after activation.
    	m_Timer = 0;
    }

    private void DropBomb()
    {
		// The pumpkin comes from a shared pool. When none is free, this drop is skipped, but
		// FixedUpdate still resets the timer.
		EnemyBullet bullet =  BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_PUMPKIN);
		if(bullet == null)
		{
			return;
		}
		PlaySound(m_FireSound);
		bullet.transform.parent = null;
		bullet.transform.position = m_SpawnPosition.position;
        bullet.Fire(transform.right);
    }
	public override void FixedUpdate () 
	{
        if(m_Dead)
        {
            return;
        }
		base.FixedUpdate();
		if(m_Active)
        {
            m_Timer += Time.fixedDeltaTime;
            if(m_Timer > 0.5f)
            {
                DropBomb();
                m_Timer = 0;
            }
        }

	}
}
