/*
 * Keeps an object at a fixed fraction of the camera view, falling back to the main camera if none
 * is set. With m_PrintPosition set, Start only writes the current fractions into the two fields;
 * otherwise it moves the object to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Positioner : MonoBehaviour {

	public float m_xPosition;
	public float m_yPosition;
	public bool m_PrintPosition;

	public Camera m_GUICamera;

    Vector2 m_Position = new Vector2();

	// Use this for initialization
	void Start () {

		if(m_GUICamera == null)
        {
			m_GUICamera = Camera.main;
		}

		Vector2 pos = GetPosition();
		if(m_PrintPosition)
        {
			m_xPosition = pos.x;
			m_yPosition = pos.y;
		}
        else
        {
			SetPosition();
		}

	}

    Vector2 GetPosition()
    {
        Vector3 screenPos = m_GUICamera.WorldToScreenPoint(transform.position);
        m_Position.x = screenPos.x / m_GUICamera.pixelWidth;
        m_Position.y = screenPos.y / m_GUICamera.pixelHeight;

        return m_Position;
    }

    void SetPosition()
    {
        Vector3 pos = Vector3.zero;
        // Fractions become pixels, so 0.5 on a 1920-pixel-wide view gives x = 960. Depth is taken
        // from the transform both before and after unprojecting.
        pos.x = m_xPosition * m_GUICamera.pixelWidth;
        pos.y = m_yPosition * m_GUICamera.pixelHeight;
        pos.z = transform.position.z;
        pos = m_GUICamera.ScreenToWorldPoint(pos);
        pos.z = transform.position.z;

        transform.position = pos;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
