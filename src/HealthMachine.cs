/*
 * A spell that, once started, adds 10 health to the player vehicle every 0.2 s for as long as the
 * object lives.
 */
using System.Collections;
using UnityEngine;

public class HealthMachine : Spells
{
	public override void Start()
	{
		base.Start();
		// Stopping first ensures that a repeated Start does not run two healing loops.
		StopCoroutine("HealthIncrease");
		StartCoroutine("HealthIncrease");
	}

	public override void PackUp()
	{
		base.PackUp();
	}

	// Coroutine
	private IEnumerator HealthIncrease()
	{
		// If Game.Instance is null when the coroutine begins, it ends at once and gives no health.
		if(Game.Instance != null) {
			while(true)
			{
				yield return new WaitForSeconds(0.2f);
				if(Game.Instance.m_PlayerVehicle != null)
				{
					Game.Instance.m_PlayerVehicle.AddHealth(10);
				}
			}
		}
	}
}
