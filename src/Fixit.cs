/*
 * A spell whose Start begins an endless loop: it finds the first Vehicle, then adds 10 health
 * every m_HealTimer seconds while m_Damage is set.
 */
using UnityEngine;
using System.Collections;

public class Fixit : Spells
{
	public float m_HealTimer = 0.1f;
	
	override public void Start()
	{
		base.Start ();
		StartCoroutine(Healer ());
	}
	
	IEnumerator Healer(){
		Vehicle vehicle = (Vehicle)FindObjectOfType (typeof(Vehicle));
		while (true) {
			m_Damage = true;
			vehicle.AddHealth(10);
			yield return new WaitForSeconds(m_HealTimer);
			m_Damage = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
