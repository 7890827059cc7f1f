/*
 * Fires both guns together at a fixed interval. In sky and ocean levels the second gun is angled
 * -10 degrees, and elsewhere 0.
 */
using UnityEngine;

public class TripleFire : Spells
{
	public AudioClip	m_FireSound;
	
	public Gun m_Gun1;
	public Gun m_Gun2;

	public float m_OneBulletTime;

	override public void Start()
	{
		if(Game.Instance!=null){
			float angle = 0;
			if(Game.Instance.m_Level == LevelSelect.eLevels.LEVEL_SKY ||Game.Instance.m_Level == LevelSelect.eLevels.LEVEL_OCEAN){
				angle = -10.0f;
			}
			m_Gun2.transform.localRotation = Quaternion.Euler(0,0,angle);
		}
		base.Start ();	
		CancelInvoke ("GunFire");
		// Cancelling first keeps a repeated Start from doubling the rate. The first volley fires
		// at once, then one every m_OneBulletTime seconds.
		InvokeRepeating ("GunFire", 0, m_OneBulletTime);
	}
	
	public void GunFire()
	{		
		m_Gun1.Fire ();
		m_Gun2.Fire ();
	}

}
