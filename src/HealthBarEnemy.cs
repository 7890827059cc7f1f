/*
 * Tracks whether this enemy health bar is free or in use and shows or hides its red part; Free and
 * Use only flip the flag.
 */
using UnityEngine;

public class HealthBarEnemy : MonoBehaviour
{
	public GameObject m_Red;

	public bool m_Free = true;

	private void Start()
	{
		Free();
	}

	public void Free()
	{
		this.m_Free = true;
	}

	public void Use()
	{
		this.m_Free = false;
	}

	public void On()
	{
		this.m_Red.SetActive(true);
	}

	public void Off()
	{
		this.m_Red.SetActive(false);
	}

	private void Update()
	{

	}
}
