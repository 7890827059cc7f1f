/*
 * Moves this object vertically with the main camera's zoom, relative to the height and size
 * captured in Start.
 */
using UnityEngine;

public class CameraScopeMove : MonoBehaviour
{
	public Camera	m_MainCamera;

	private float	m_StartHeight;
	public float	m_HeightChange = 1.0f;

	private float	m_StartZoom = 8;
	
	// Use this for initialization
	void Start ()
	{
		m_StartHeight = transform.localPosition.y;
		m_StartZoom = m_MainCamera.orthographicSize;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With start size 5, current size 5.3 and m_HeightChange 1, y rises 0.3.
		float zoom = m_MainCamera.orthographicSize - m_StartZoom;
		float newHeight = m_StartHeight + (zoom * m_HeightChange);
	
		Vector3 myPos = transform.localPosition;
		myPos.y = newHeight;
		transform.localPosition = myPos;
	}
}
