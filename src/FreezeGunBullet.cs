using System;
using UnityEngine;
/// <summary>
/// Moves along its own right axis and freezes the first Enemy-tagged collider it touches, or dies
/// on a Bounds-tagged one.
/// </summary>
public class FreezeGunBullet : MonoBehaviour
{
	private void Start()
	{
	}
	public virtual void OnTriggerStay2D(Collider2D other)
	{
		this.DoCollision(other);
	}
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		this.DoCollision(other);
	}
	public virtual void Die()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	/// <summary>
	/// Called from both trigger enter and stay, so a bullet spawned already overlapping an enemy
	/// still hits it.
	/// </summary>
	public void DoCollision(Collider2D other)
	{
		if (other.CompareTag("Enemy"))
		{
			Enemy component = other.GetComponent<Enemy>();
			component.Freeze();
			// Reparents to the enemy just before destruction; the Destroy in Die runs at end of
			// frame, so this only matters within the current frame.
			base.transform.parent = component.transform;
			this.Die();
		}
		else if (other.CompareTag("Bounds"))
		{
			this.Die();
		}
	}
	public virtual void Update()
	{
		Vector3 position = base.transform.position;
		// Speed is 50 world units per second, frame-rate independent through deltaTime.
		position += base.transform.right * 50f * Time.deltaTime;
		base.transform.position = position;
	}
}
