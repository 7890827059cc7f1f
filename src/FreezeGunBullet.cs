/*
 * Moves a projectile 50 units per second along its local right axis. When it touches an
 * Enemy-tagged collider, it freezes that enemy, parents itself to it and destroys itself. When it
 * touches a Bounds-tagged collider, it just destroys itself.
 */
using System;
using UnityEngine;
public class FreezeGunBullet : MonoBehaviour
{
	private void Start()
	{
	}
	public virtual void OnTriggerStay2D(Collider2D other)
	{
		DoCollision(other);
	}
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		DoCollision(other);
	}
	public virtual void Die()
	{
		Destroy(gameObject);
	}
	public void DoCollision(Collider2D other)
	{
		if (other.CompareTag("Enemy"))
		{
			Enemy enemy = other.GetComponent<Enemy>();
			enemy.Freeze();
			transform.parent = enemy.transform;
			Die();
		}
		else if (other.CompareTag("Bounds"))
		{
			Die();
		}
	}
	public virtual void Update()
	{
		Vector3 position = transform.position;
		position += transform.right * 50f * Time.deltaTime;
		transform.position = position;
	}
}
