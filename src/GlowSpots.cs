/*
 * Shows a sprite briefly: each Glow enables it and restarts a 0.1 s timer to hide it, so repeated
 * calls keep it lit.
 */
using UnityEngine;

public class GlowSpots : MonoBehaviour
{
	public SpriteRenderer m_Image;

	private void Start()
	{
		SwitchOffGlow();
	}

	public void Glow()
	{
		m_Image.enabled = true;
		CancelInvoke("SwitchOffGlow");
		Invoke("SwitchOffGlow", 0.1f);
	}

	public void SwitchOffGlow()
	{
		m_Image.enabled = false;
	}
}
