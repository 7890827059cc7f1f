/*
 * Sticks to the first thing it touches that is on the Enemy layer and has an Enemy component,
 * parents itself to it and turns kinematic. After m_BlastTime seconds it deals 1000 damage to that
 * enemy if it still exists, then destroys itself.
 */
using System.Collections;

using UnityEngine;

public class Bomb : MonoBehaviour {

	public float m_BlastTime = 0f;
	public Enemy m_AttachedEnemy = null;

	bool m_Stuck = false;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (m_Stuck == true)
			return;
		
		if (other.gameObject.layer == LayerMask.NameToLayer ("Enemy"))
		{
			Enemy enemy =  other.gameObject.GetComponent<Enemy>();
			
			if (enemy == null)
				return;
			
			m_AttachedEnemy = enemy;
			m_Stuck = true;
			
			transform.parent = enemy.transform;
			GetComponent<Rigidbody2D>().isKinematic = true;
			
			BlastTimerStart();
		}
		
	}
	
	public void BlastTimerStart()
	{
		StartCoroutine(Blaster());
	}
	
	IEnumerator Blaster()
	{
		yield return new WaitForSeconds(m_BlastTime);
		
		if (m_AttachedEnemy != null)
		{
			m_AttachedEnemy.TakeDamage(1000);
		}
		
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
