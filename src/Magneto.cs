/*
 * Pulls nearby enemies and enemy bullets toward a middle point. Start plays the intro effect and
 * sets m_Running. FixedUpdate then reads what both detectors gathered, starts a suck on each
 * eligible target, and clears the detectors so the next step sees only fresh contacts. PackUp
 * hides the wave and glow sprites and clears m_Running, which stops FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class Magneto : Spells {
	public float m_StartDelay;
	
	public SpriteRenderer m_Magnet;
	public Transform m_MiddlePosition;
	public SpriteRenderer[]	m_MapWaves;
	public SpriteRenderer[]	m_MapGlows;

	public EnemyDetector m_EnemyDetector;
	private bool m_Running = false;
	public EnemyBulletsDetector m_EnemyBulletsDetector;
	public ParticleSystem m_IntroEffect;

	override public void Start(){
		base.Start ();
		if(m_IntroEffect!=null)
		{
			m_IntroEffect.Play();
		}
		StartCoroutine (MagnetoPulling());
		m_Running = true;
	}

	/// <summary>
	/// m_Damage stays off for m_StartDelay seconds after Start, then turns on.
	/// </summary>
	IEnumerator MagnetoPulling()
	{
		m_Damage = false;
		yield return new WaitForSeconds (m_StartDelay);
		m_Damage = true;
	}
	/// <summary>
	/// This is a quadratic Bezier from startPosition through m_MiddlePosition to the magnet, with
	/// time running 0 to 1. At time 0.5 the three weights are 0.25, 0.5 and 0.25.
	/// </summary>
	Vector3 getCurvePosition(Vector3 startPosition, float time)
	{
		return ((1.0f-time)*(1.0f-time) *startPosition) 
			+ 2.0f*(1.0f-time)*time * m_MiddlePosition.position
				+ time*time*m_Magnet.transform.position;
	}

	public override void PackUp()
	{
		base.PackUp ();
		int numWaves = m_MapWaves.Length;
		for(int i = 0;i< numWaves ;i++)
			m_MapWaves[i].enabled = false;
		int numGlows = m_MapGlows.Length;
		for(int i = 0;i< numGlows ;i++)
			m_MapGlows[i].enabled = false;
		m_Running = false;
	}

	void FixedUpdate(){
		if(!m_Running)
			return;

		int enemyCount = m_EnemyDetector.m_Objects.Count;
		for (int i = 0; i < enemyCount; i++) {
			Enemy enemy = m_EnemyDetector.m_Objects [i].GetComponent<Enemy>();
			if(enemy == null)
				continue;
			// Only active enemies not already flagged m_Sucking get a suck toward the middle
			// point, with 0.4 passed as the second argument.
			if(enemy.m_Active && !enemy.m_Sucking)
				enemy.Suck(m_MiddlePosition.position, 0.4f);
		}
		
		m_EnemyDetector.ClearObjects ();		
		
		int bulletCount = m_EnemyBulletsDetector.m_Objects.Count;
		for(int i = 0;i < bulletCount;i++)
		{
			EnemyBullet bullet = m_EnemyBulletsDetector.m_Objects[i];
			
			if(!bullet.m_Destroyed && !bullet.m_Sucking)
				bullet.Suck(m_MiddlePosition.position, 0.4f);
		}
		m_EnemyBulletsDetector.ClearObjects();
	}
}
