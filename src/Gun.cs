/*
 * Fires bullets from a pool built in Start. Fire enforces a minimum gap between shots. FireBullet
 * then reuses the first pooled bullet marked done, placing it at the spawn point with the gun's
 * rotation and sending it along the gun's right axis.
 */
using System;
using UnityEngine;

public class Gun : MonoBehaviour
{
	public int m_BulletPoolCount = 10;

	public Transform m_RunFireSpawnPosition;

	public ParticleSystem m_MuzzleFlash;

	public Bullet m_BulletPrefab;

	public Bullet[] m_BulletPool;

	public bool m_BulletAutoDestroy = false;

	public float m_FireDelay = 0.2f;

	private float m_PreviousFireTime;

	public virtual void Fire()
	{
		// With m_FireDelay 0.2, a call 0.15 s after the last shot returns without firing or moving
		// the stored time.
		if (Time.time - m_PreviousFireTime < m_FireDelay)
		{
			return;
		}
		m_PreviousFireTime = Time.time;
		FireBullet();
	}

	private void OnDestroy()
	{
		// The length check guards against a pool shorter than the count, and destroyed bullets
		// compare equal to null in Unity, so they are skipped.
		for (int i = 0; i < m_BulletPoolCount; i++)
		{
			if (m_BulletPool.Length > i && m_BulletPool[i] != null)
			{
				Destroy(m_BulletPool[i].gameObject);
			}
		}
	}



	public void FireBullet()
	{
		// The muzzle flash plays even when no pooled bullet is free.
		m_MuzzleFlash.Play();

		for (int i = 0; i < m_BulletPoolCount; i++)
		{
			if (m_BulletPool[i] == null)
			{
				print("Bullet " + i + " is missing");
			}
			else
			{
				// Every bullet passed during the search is activated, not only the one that fires.
				m_BulletPool[i].gameObject.SetActive(true);
				if (m_BulletPool[i].m_Done)
				{
					m_BulletPool[i].transform.position = m_RunFireSpawnPosition.position;
					m_BulletPool[i].transform.rotation = transform.rotation;
					m_BulletPool[i].Respawn();
					m_BulletPool[i].Zoom(transform.right);
					FireSound();
					break;
				}
			}
		}
	}

	private void FireSound()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_GUN_FIRE);
	}

	private void Start()
	{
		this.m_BulletPool = new Bullet[m_BulletPoolCount];
		for (int i = 0; i < m_BulletPoolCount; i++)
		{
			this.m_BulletPool[i] = Instantiate(this.m_BulletPrefab);
			this.m_BulletPool[i].Die();
			if (this.m_BulletAutoDestroy)
			{
				// With auto-destroy on, each pooled bullet is destroyed 10 s after Start, whether
				// it has fired or not.
				Destroy(this.m_BulletPool[i].gameObject, 10f);
			}
		}
	}
}
