/*
 * A spell whose Start begins an endless coroutine that sets m_Damage on, then waits m_DamageTimer
 * seconds each cycle.
 */
using UnityEngine;
using System.Collections;

public class GasPipe : Spells {
	public float m_DamageTimer  = 0.1f;
	override public void Start(){
		base.Start ();
		StartCoroutine(Damager ());
	}

	IEnumerator Damager(){
		while (true) {
			m_Damage = true;
			yield return new WaitForSeconds (m_DamageTimer);
			m_Damage = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
