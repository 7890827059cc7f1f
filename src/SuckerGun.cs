/*
 * Each physics step, casts a ray from the first lightning beam along its forward axis against the
 * Obstacles and Enemy layers. The hit collider damages an active enemy, hits an active obstacle,
 * releases an active lock object and breaks an unbroken breaker. Every beam is then set to the hit
 * distance, or to m_MaxLength when nothing is hit. Instance is the first SuckerGun awakened.
 */
using UnityEngine;

public class SuckerGun : Spells
{
	public static SuckerGun Instance = null;
	public float m_MaxLength = 10;
	
	public F3DLightning[]	m_LightingBeams;
	
	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}
	void OnDestroy() 
	{
		Instance = null;
	}

	override public void Start()
	{
		base.Start ();	
	}
	
	override public void PackUp()
	{
		print ("Clear Up");
		base.PackUp ();
	}

	void RayCast(){
		// The ray reaches 5 units past m_MaxLength. With a max of 10, a hit at 13 stretches the
		// beams to 13, and a hit at distance 0 counts as no hit.
		int mask = 1 << LayerMask.NameToLayer("Obstacles") | 1 << LayerMask.NameToLayer("Enemy");
		RaycastHit2D hit = Physics2D.Raycast (m_LightingBeams[0].transform.position, m_LightingBeams[0].transform.forward, m_MaxLength+5, mask);

		float beamLength = m_MaxLength;
		if (hit.distance > 0) {
			beamLength = hit.distance;
			Enemy enemy = (Enemy)hit.collider.GetComponent(typeof(Enemy));
			if(enemy != null && enemy.m_Active)
				enemy.TakeDamage(1000);
			Obstacle obstacle = (Obstacle)hit.collider.GetComponent(typeof(Obstacle));
			if(obstacle != null && obstacle.m_Active)
				obstacle.Hit();
			LockReleaseObject lockObject = (LockReleaseObject)hit.collider.GetComponent(typeof(LockReleaseObject));
			if(lockObject != null && lockObject.m_Active)
				lockObject.Release();
			Breaker breaker = (Breaker)hit.collider.GetComponent(typeof(Breaker));
			if(breaker != null &&!breaker.m_Broken){
				breaker.Break();
			}
		}
		int numLightingBeams = m_LightingBeams.Length;
		for(int i = 0;i < numLightingBeams;i ++)
		{
			m_LightingBeams[i].SetBeamLength (beamLength);
		}
	}

	void FixedUpdate () {
		RayCast ();	
	}
}
