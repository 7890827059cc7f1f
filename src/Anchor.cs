using UnityEngine;

public class Anchor : MonoBehaviour
{
	public Rigidbody2D m_RigidBody = null;
	public float m_MoveSpeed = 0.5f;

	// Use this for initialization
	void Start () 
	{
		m_RigidBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Set every frame, so the body keeps moving left at m_MoveSpeed whatever other forces act.
		m_RigidBody.velocity = Vector2.right * -m_MoveSpeed;
	}
}
