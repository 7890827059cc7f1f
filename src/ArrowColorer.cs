/*
 * Blinks a sprite forever: after m_InitialDelay it shows opaque white for m_Time seconds, then
 * white at 0.2 alpha for m_Delay seconds, and repeats.
 */
using UnityEngine;
using System.Collections;

public class ArrowColorer : MonoBehaviour
{
	private SpriteRenderer m_SpriteRenderer = null;
	public float m_InitialDelay = 0.0f;
	public float m_Delay = 0.0f;
	public float m_Time = 1.0f;
	private Color m_EndColor = Color.white;

	// Use this for initialization
	void Start () 
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		m_EndColor = Color.white;
		m_EndColor.a = 0.2f;
		StartCoroutine(Colorer());
	}

	IEnumerator Colorer()
	{
		yield return new WaitForSeconds(m_InitialDelay);

		// The loop never ends by itself; it stops only when the object is deactivated or
		// destroyed.
		while(true)
		{
			m_SpriteRenderer.color = Color.white;
			yield return new WaitForSeconds(m_Time);
			m_SpriteRenderer.color = m_EndColor;
			yield return new WaitForSeconds(m_Delay);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
