/*
 * An obstacle that breaks on its first contact with a collider tagged "Ground" or "Auto". Hit
 * hides the sprite, disables the collider, plays a sound, emits a pooled explosion and disables an
 * optional object. An "Auto" contact also damages the player vehicle and reports the parent
 * ObjectIDCard id. Reset restores the obstacle and looks up the parent card again.
 */
using UnityEngine;

public class HitBlastObject : MonoBehaviour
{
	public ExplosionEffect.eExplosionEffect m_ImpactEffect;

	public Transform m_EffectSpawnPosition;

	public BoxCollider2D m_BoxCollider;

	public SpriteRenderer m_SpriteRenderer;

	public GameObject m_DisableObject;

	public int m_Damage = 50;

	public int m_GearAdd = 10;

	public bool m_Hit;

	public SoundManager.eSounds m_HitSoundEffect;

	public Transform m_TextSpawnPosition;

	public ObjectIDCard m_ParentIDCard;

	public virtual void Hit()
	{
		this.m_Hit = true;

		if (m_SpriteRenderer != null)
		{
			m_SpriteRenderer.enabled = false;
		}
		if (m_BoxCollider != null)
		{
			m_BoxCollider.enabled = false;
		}
		SoundManager.Instance.PlayClip(m_HitSoundEffect);

		if (m_EffectSpawnPosition != null)
		{
			ExplosionEffect explosionEffect = BulletsCollector.Instance.GetExplosionEffect(m_ImpactEffect);
			// When the pool returns no effect, the hit still happens, just without an explosion.
			if (explosionEffect != null)
			{
				explosionEffect.transform.position = m_EffectSpawnPosition.position;
				explosionEffect.transform.rotation = Quaternion.identity;
				explosionEffect.Emit(1);
			}
		}

		if (m_DisableObject != null)
		{
			m_DisableObject.SetActive(false);
		}
	}

	public virtual void Reset()
	{
		m_Hit = false;


		if (m_SpriteRenderer != null)
		{
			m_SpriteRenderer.enabled = true;
		}
		if (m_BoxCollider != null)
		{
			m_BoxCollider.enabled = true;
		}
		if (m_DisableObject != null)
		{
			m_DisableObject.SetActive(true);
		}
		m_ParentIDCard = GetComponentInParent<ObjectIDCard>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// m_Hit makes the obstacle react only once until Reset clears it.
		if (this.m_Hit)
		{
			return;
		}
		if (other.CompareTag("Ground"))
		{
			Hit();
		}
		if (other.CompareTag("Auto"))
		{
			Hit();

			if (Game.Instance.m_PlayerVehicle != null)
			{
				// m_ParentIDCard is set only in Reset or the inspector, so one of them must have
				// run before an "Auto" contact.
				Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, m_ParentIDCard.m_ObjectID);
			}
		}
	}
}
