/*
 * Egg bullet that drifts down and, 1.5 s after Respawn, releases two baby piranha bullets and
 * removes itself. Respawn resets the hatch timer and stops old tweens.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class PiranaEgg : EnemyBullet
{
	public BabyPirana 	m_BabyPiranaPrefab;
	private float 		m_Timer;
	private bool 		m_Fired;
	
	public override void InitBullet()
	{
		base.InitBullet();	
	}

	public override void Respawn()
	{
		base.Respawn();
        m_Timer = 0;
		m_Fired = false;
		transform.DOKill();
	}
	public override void Fire(Vector3 dir)
	{
		transform.DOKill();
        // Sinks 1 unit over a random 1–2 s. The blendable tween combines with any other movement
        // on the transform.
        transform.DOBlendableMoveBy(new Vector3(0, -1, 0), Random.Range(1f, 2f));
	}
    public override void Destroy()
    {
        base.Destroy();
    }

	/// <summary>
	/// Places two pooled babies at the egg, rotated 0 and 90 degrees. If the pool runs dry, the
	/// remaining babies are skipped.
	/// </summary>
	public void SpawnBabies()
	{
		float angle = 90f;
		int babyCount = 2;
		for(int i=0; i<babyCount; i++)
		{
			EnemyBullet bullet = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_BABY_PIRANHA);
			if(bullet == null)
			{
				return;
			}
			bullet.transform.position = transform.position ;
			bullet.transform.rotation  = Quaternion.Euler(0,0, angle * i);
		}
	}
    public override void Update() 
	{
        // Update stops once Destroy deactivates or deletes the egg, so the hatch happens once per
        // life.
        m_Timer += Time.deltaTime;
		if(!m_Fired && m_Timer > 1.5f)
		{
			SpawnBabies();
			Destroy();
		}
	}
}
