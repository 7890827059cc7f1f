/*
 * Flies opposite its own right axis at m_BulletSpeed units per second.
 */
using UnityEngine;

public class PlantBullet : EnemyBullet {

	public float m_BulletSpeed = 5.0f;

    public override void Update()
    {
		transform.position += ((-transform.right) * m_BulletSpeed * Time.deltaTime);
	}
}
