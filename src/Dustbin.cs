/*
 * Breakable dustbin obstacle. Its wheels are hidden when hit, and the Rigidbody2D pieces in
 * m_Binset are flung by physics. InitObstacle records each piece's local pose, Respawn puts the
 * pieces back there, and Hit marks the bin destroyed and calls Die two seconds later. A player
 * contact with the "Auto" tag, by collision or trigger, deals m_Damage to the player vehicle
 * before the hit.
 */
using UnityEngine;
using System.Collections;

public class Dustbin : Obstacle 
{
	public GameObject m_FronWheel;
	public GameObject m_BackWheel;

	public Rigidbody2D[] m_Binset;
	/// <summary>
	/// Indexed in step with m_Binset. They are filled only by InitObstacle, which DynamicLoader's
	/// FillOne triggers through SendMessage. Respawn needs them to be filled first.
	/// </summary>
	Vector3[] m_StartPosition;
	Quaternion[] m_StartRotation;

	public GameObject m_Cap;
	
	public void OnDrawGizmos()
	{
		Gizmos.color = new Color(0.2f, 0.5f, 0.8f);
		Gizmos.DrawSphere(transform.position, 1.0f);
	}

	public void InitObstacle()
	{
		m_StartPosition = new Vector3[m_Binset.Length];
		m_StartRotation = new Quaternion[m_Binset.Length];
		int i, size = m_Binset.Length;
		for (i = 0; i < size; ++i)
		{
			m_Binset[i].Sleep();
			m_StartPosition[i] = m_Binset[i].transform.localPosition;
			m_StartRotation[i] = m_Binset[i].transform.localRotation;
		}
	}

	public override void Respawn ()
	{
		base.Respawn();
		m_FronWheel.SetActive(true);
		m_BackWheel.SetActive(true);
		int i, size = m_Binset.Length;
		for (i = 0; i < size; ++i)
		{
			// Sleeping and making each piece kinematic before moving it back stops leftover
			// velocity from the last hit from carrying on.
			m_Binset[i].Sleep();
			m_Binset[i].isKinematic = true;
			m_Binset[i].transform.localPosition = m_StartPosition[i];
			m_Binset[i].transform.localRotation = m_StartRotation[i];
		}
	}

	public override void Hit ()
	{
		// Both guards make a hit count only once per life and only while the bin is active.
		if (!m_Active)	return;

		if (m_Destroyed)	return;
		m_Destroyed = true;

		KillStreak.Instance.AddDeath(transform.position);
		
		m_FronWheel.SetActive(false);
		m_BackWheel.SetActive(false);

		// The force points away from the player vehicle. Its factor is drawn from -200 to 500, so
		// some pieces are pulled toward the player instead. The torque always spins the same way,
		// with a size from 60 to 200.
		Vector3 vcForce = (transform.position - Game.Instance.m_PlayerVehicle.transform.position).normalized;
		int i, size = m_Binset.Length;
		Rigidbody2D rigidbody;
		for (i = 0; i < size; ++i)
		{
			rigidbody = m_Binset[i];
			rigidbody.WakeUp();
			rigidbody.isKinematic = false;
			rigidbody.AddForce(vcForce * Random.Range (-200f, 500f));
			rigidbody.AddTorque(Random.Range (60f, 200f));
		}

		StartCoroutine(LateDestroy());
	}

	IEnumerator LateDestroy()
	{
		yield return new WaitForSeconds(2);
		Die();
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.collider.CompareTag ("Auto"))
		{
			if (!m_Destroyed)
			{
				// Uses the card on this object, or else the one on a parent, to name the damage
				// source.
				ObjectIDCard objectIDCard = GetComponent<ObjectIDCard>();
				if (objectIDCard == null)	objectIDCard = GetComponentInParent<ObjectIDCard>();
				Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, objectIDCard.m_ObjectID);
				Hit ();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Trigger zones tagged StartAction switch the bin on, and zones tagged EndAction retire it
		// through Die.
		if (other.CompareTag ("StartAction")) 
		{
			m_Active = true;
		}

		if (other.CompareTag ("EndAction"))
		{
			Die ();
		}

		if (other.CompareTag ("Auto"))
		{
			if (!m_Destroyed)
			{
				ObjectIDCard objectIDCard = GetComponent<ObjectIDCard>();
				if (objectIDCard == null)	objectIDCard = GetComponentInParent<ObjectIDCard>();
				Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, objectIDCard.m_ObjectID);
				Hit ();
			}
		}
	}
}
