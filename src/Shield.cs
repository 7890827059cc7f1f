/*
 * Shows the knife holder that matches the player vehicle's type and marks the vehicle shielded
 * until PackUp. It also damages enemies and explodes enemy bullets it overlaps.
 */
using UnityEngine;

public class Shield : Spells
{
	public GameObject m_KnifeHolderLand;
	public GameObject m_KnifeHolderUW;
	public bool m_Flying = false;
	
	override public void Start()
	{
		base.Start ();
		if (Game.Instance != null)
		{
			// Land vehicles keep the land holder and destroy the underwater one, while sky and
			// water vehicles do the reverse. Any other type enables neither holder but still sets
			// m_ShieldOn.
			if (Game.Instance.m_PlayerVehicle.m_AutoType == Vehicle.AutoType.AUTO_LAND)
			{
				m_KnifeHolderLand.gameObject.SetActive(true);
				if (m_KnifeHolderUW != null)
					Destroy (m_KnifeHolderUW);
			}
			if (Game.Instance.m_PlayerVehicle.m_AutoType == Vehicle.AutoType.AUTO_SKY || Game.Instance.m_PlayerVehicle.m_AutoType == Vehicle.AutoType.AUTO_WATER)
			{
				if (m_KnifeHolderLand != null)
					Destroy (m_KnifeHolderLand);
				m_KnifeHolderUW.gameObject.SetActive(true);
			}
			
			Game.Instance.m_PlayerVehicle.m_ShieldOn = true;
		}
	}

	public override void PackUp()
	{
		base.PackUp ();
		if (Game.Instance!=null){
			Game.Instance.m_PlayerVehicle.m_ShieldOn = false;
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag ("Enemy")) {
			Enemy enemy = other.GetComponent<Enemy>();

			// Only the stay handler exists, so the 400 damage repeats on each physics step of
			// overlap.
			enemy.TakeDamage(400);
		}
		else if (other.gameObject.layer == LayerMask.NameToLayer("EnemyBullet"))
		{
			EnemyBullet bullet = other.GetComponent<EnemyBullet>();
			bullet.ExplodeAndDead();
		}
	}

}
