/*
 * Once respawned, waits one second and then damages the player's vehicle every half second while
 * it stays within m_CloseDistance. When hit while active and not yet destroyed, it shows the
 * damaged sprite, stops that loop, records a kill and calls Die. Trigger tags activate it, end it
 * or hit it, and a collision with an Auto also deals m_HitDamage.
 */
using UnityEngine;
using System.Collections;

public class Pipe : Obstacle {

	public Sprite m_Damage0;
	public Sprite m_Damage1;

	public float m_CloseDistance = 2.0f;
	public int m_HitDamage = 5;

	SpriteRenderer m_Image;

	/// <summary>
	/// Must run before Respawn or Hit, because both use the cached renderer.
	/// </summary>
	public void InitObstacle()
    {
		m_Image = GetComponent<SpriteRenderer>();
	}

    public override void Respawn()
    {
        base.Respawn();
        m_Image.sprite = m_Damage0;

        StartCoroutine("Damager");
    }

    IEnumerator Damager()
    {
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            if(Game.Instance.m_PlayerVehicle != null)
            {
                float distance = Vector3.Distance(Game.Instance.m_PlayerVehicle.transform.position, transform.position);

                if (m_Destroyed == false && distance < m_CloseDistance)
                {
                    // The ID comes from this object or, if it has none, from a parent, and is
                    // passed along with the damage.
                    ObjectIDCard id = GetComponent<ObjectIDCard>();
                    if (id == null)
                        id = GetComponentInParent<ObjectIDCard>();

                    Game.Instance.m_PlayerVehicle.HitGasPipe();
                    Game.Instance.m_PlayerVehicle.TakeDamage(m_HitDamage, id.m_ObjectID);
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }


	public override void Hit()
    {
        if (m_Active == false)
            return;

        if (m_Destroyed == true)
            return;

        KillStreak.Instance.AddDeath(transform.position);
		m_Image.sprite = m_Damage1;
        StopCoroutine("Damager");

		Die();
	}

	void OnCollisionEnter2D(Collision2D coll)
    {
		if(coll.collider.CompareTag("Auto"))
        {
            ObjectIDCard id = GetComponent<ObjectIDCard>();
            if (id == null)
                id = GetComponentInParent<ObjectIDCard>();

            Game.Instance.m_PlayerVehicle.TakeDamage(m_HitDamage, id.m_ObjectID);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
    {
		if(other.CompareTag("StartAction"))
        {
			if(m_Active == true)
				return;

            m_Active = true;
		}
		if(other.CompareTag("EndAction"))
        {
			Die();
		}
		if(other.CompareTag("Auto"))
        {
			Hit();
		}
	}
}
