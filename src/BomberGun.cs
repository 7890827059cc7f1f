using UnityEngine;


/// <summary>
/// Turns toward one target and fires a bomb once aligned within 0.1 degrees, then becomes free
/// again.
/// </summary>
public class BomberGun : MonoBehaviour {

	public Bomb m_BombPrefab;
	public float m_RotationSpeed = 1.0f;

	Enemy m_AttackTarget = null;
	public bool m_Free = true;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void AttackEnemy(Enemy enemy)
	{
		m_Free = false;
		m_AttackTarget = enemy;
	}
	
	public float GetDistance(Transform enemy)
	{
		return Vector3.Distance(transform.position, enemy.position);
	}

	void Fire(Vector3 direction)
	{
        Bomb bomb = Instantiate(m_BombPrefab);

        bomb.transform.position = transform.position;
		bomb.GetComponent<Rigidbody2D>().AddForce(direction * 2000f);
	}

	// Update is called once per frame
	void FixedUpdate () {

		if(!m_Free && m_AttackTarget != null)
		{
			Vector3 direction = m_AttackTarget.transform.position - transform.position;
			
			direction = direction.normalized;
			
			float angle = Vector2.Angle(Vector3.right, direction);
			float cross = Vector3.Cross(Vector3.right, direction).z;
			
			// The target's angle from the world's right; the cross product sign makes it signed,
			// counter-clockwise positive.
			angle = cross > 0 ? angle : -angle;
			
			float currentAngle = transform.rotation.eulerAngles.z;
			
			// Maps a negative angle into 0..360 to compare with eulerAngles.z, e.g. -30 gives 330.
			if(angle < 0)
				angle = 360 + angle;
			
			
			if(Mathf.Abs(currentAngle  - angle) < 0.1f)
			{
				Fire(direction);
				m_Free = true;
				m_AttackTarget = null;
			}
			
			// Slerp with m_RotationSpeed 1 snaps straight to the target; values below 1 turn part
			// of the way each physics step.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), m_RotationSpeed);

		}
	}
}
