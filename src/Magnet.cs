/*
 * Deals 500 damage to tagged enemies and explodes enemy bullets on each physics step they overlap
 * this trigger. The two checks are separate if statements, so one collider can match both.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		OnTriggerStay2D (other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag ("Enemy")) {
			Enemy enemy = other.GetComponent<Enemy>();
			if(enemy == null)
				return;

			enemy.TakeDamage(500);
		}
		if (other.gameObject.layer == LayerMask.NameToLayer("EnemyBullet"))
		{
			EnemyBullet bullet = other.GetComponent<EnemyBullet>();
			bullet.ExplodeAndDead();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
