/*
 * Applies contact effects to whatever overlaps this object's 2D trigger. Enemies take damage,
 * obstacles and breakable pieces are hit or broken, and enemy bullets explode. A "Break All"
 * contact makes it burst and deactivate itself. Entering and staying share one handler, so the
 * effects repeat on every physics step of overlap.
 */
using UnityEngine;

public class Chakkar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnDestroy()
	{
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		OnTriggerStay2D (other);
	}
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag ("Enemy")) {
			Enemy enemy = other.GetComponent<Enemy>();
			if(enemy == null)
				return;

			// The 500 damage is dealt again on each step the enemy stays in contact, not once.
			enemy.TakeDamage(500);
		}
		else if (other.CompareTag ("Obstacles")) {
			Obstacle obstacle = other.GetComponent<Obstacle>();
			if(obstacle != null)
			{
				// A destroyed obstacle ends the handler early, so any Breaker or HitBlastObject on
				// the same object is skipped too.
				if(obstacle.m_Destroyed)
					return;
				obstacle.Hit();
			}
			Breaker breaker = other.GetComponent<Breaker>();
			if(breaker != null)
			{
				breaker.Break();	
			}
			HitBlastObject blastObject = other.GetComponent<HitBlastObject>();
			if(blastObject != null)
			{
				blastObject.Hit();	
			}
		}
		else if (other.CompareTag ("Breaker")) {
			Breaker breaker = other.GetComponent<Breaker>();
			if(breaker !=null)
			{
				breaker.Break();
			}
				
		}else if(other.CompareTag("Break All"))
		{
			BreakChakkar();
		}
		else if (other.gameObject.layer == LayerMask.NameToLayer("EnemyBullet"))
		{
			EnemyBullet bullet = other.GetComponent<EnemyBullet>();
			bullet.ExplodeAndDead();
		}
	}
	public void BreakChakkar()
	{
		// The burst comes from the shared BulletsCollector pool. If the pool returns none, this
		// object stays active.
		ExplosionEffect explosion = BulletsCollector.Instance.GetExplosionEffect(ExplosionEffect.eExplosionEffect.EFFECT_VULCAN_BULLET_BURST);
		if(explosion == null)
			return;

		explosion.transform.position = transform.position;
		explosion.transform.rotation = transform.rotation;
		
		// One particle burst is emitted at this object's position and rotation before the object
		// hides itself.
		explosion.Emit(1);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
