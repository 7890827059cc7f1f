/*
 * Stationary enemy whose Fire method launches a plant bomb straight along the x axis. Die cancels
 * any pending invoked Fire calls, so a dead plant stops shooting.
 */
using UnityEngine;
using DG.Tweening;

public class Plant : Enemy 
{
	public Transform m_BulletSpawnPosition;

	public override void Activate()
	{
		base.Activate();
	}
	public override void Die()
	{
		CancelInvoke("Fire");
		base.Die();
	}
	void OnDrawGizmos() 
    {
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 1f);
    }
	private void Fire()
	{
		EnemyBullet bullet =  BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_PLANT_BOMB);
		if(bullet == null)
		{
			return; 
		}
		PlaySound(m_FireSound);
		// Tags the bomb with its owner, which is passed to CollidedWithPlayer on a hit.
		bullet.m_Owner = DynamicLoader.eObjectName.O_PLANT;
		bullet.transform.position = m_BulletSpawnPosition.position;
		bullet.transform.right = transform.right;
		// Respawn comes after positioning, so the bullet turns on in place and its expiry timer
		// restarts.
		bullet.Respawn();
		bullet.transform.parent = null;
		ParticleSystem smoke = bullet.GetComponentInChildren<ParticleSystem>();
		smoke.Play();
		bullet.transform.DOKill();
		// Flies linearly to 50 units left of the plant in 3 s, whatever the plant faces.
		bullet.transform.DOMoveX(transform.position.x - 50, 3f).SetEase(Ease.Linear);
	}
}
