/*
 * Moves along its right axis, reversed when its x scale is negative. Once its local x comes within
 * one unit of m_DestinationX, it snaps back to its starting local position.
 */
using UnityEngine;

public class PlaneFlight : MonoBehaviour {

	public float m_MoveSpeed = 1.0f;
	Vector3 m_StartPosition = Vector3.zero;
	public float m_DestinationX = -5.0f;

	float m_Dir = 1.0f;

	// Use this for initialization
	void Start () {
		m_StartPosition = transform.localPosition;
		m_Dir = Mathf.Sign(transform.localScale.x);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.localPosition;
		pos += (transform.right * m_MoveSpeed * m_Dir * Time.deltaTime);
		transform.localPosition = pos;

		if(Mathf.Abs(transform.localPosition.x - m_DestinationX) < 1.0f)
        {
			transform.localPosition = m_StartPosition;
		}
	}
}
