/*
 * Turns vertical mouse drags that start on this object into an aim angle between 0 and m_MaxAngle,
 * which rotates m_Controller about z. Once the mouse is released, the angle sinks back toward
 * zero.
 */
using UnityEngine;
public class GUIGunController : MonoBehaviour
{
	public float m_MaxAngle = 45f;
	private float m_Angle;
	private bool m_Controlling;
	private Vector2 m_MouseDownPosition = Vector2.zero;
	public Transform m_Controller;
	public float Angle
	{
		get
		{
			return this.m_Angle;
		}
	}
	private void Start()
	{
	}
	private void OnMouseUp()
	{
		this.m_Controlling = false;
	}
	private void OnMouseUpAsButton()
	{
		this.m_Controlling = false;
	}
	private void OnMouseDown()
	{
		this.m_Controlling = true;
		this.m_MouseDownPosition = Input.mousePosition;
	}
	private void Update()
	{
		if (this.m_Controlling)
		{
			// Adds only this frame's movement, because the reference point is reset every frame.
			// For example, a 10-pixel upward move adds 8 degrees.
			this.m_Angle += (Input.mousePosition.y - this.m_MouseDownPosition.y) * 0.8f;
            this.m_MouseDownPosition = Input.mousePosition;
		}
        else
        {
            // While released, the angle drops at 150 degrees per second until the clamp stops it
            // at 0.
            this.m_Angle -= Time.deltaTime * 150f;
        }
		this.m_Angle = Mathf.Clamp(this.m_Angle, 0f, this.m_MaxAngle);
		this.m_Controller.transform.rotation = Quaternion.Euler(0f, 0f, this.m_Angle);
	}
}
