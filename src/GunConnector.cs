/*
 * Holds the gun's aim state behind a static instance. FixedUpdate rotates this object about z to
 * m_CurrentProgressAngle, which other code sets. Fire sets a flag and forwards the shot to the
 * attached gun. m_CurrentAngle is kept apart and changes only through SetCurrentAngle and
 * AddAngle.
 */
using UnityEngine;

public class GunConnector : MonoBehaviour
{
	public static GunConnector Instance = null;

	public Gun m_AttachedGun;

	public float m_Range = 0.175f;

	public float m_Median = 0.675f;

	public float m_MinAngle;

	public float m_MaxAngle = 45f;

	public bool m_TiltOk;

	public bool m_FireOk;

	public bool m_Freerun;

	public float m_CurrentAngle;

	public float m_CurrentProgressAngle;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void SetCurrentAngle(float angle)
	{
		this.m_CurrentAngle = angle;
	}

	public void SetGunAngle()
	{
		transform.rotation = Quaternion.Euler(0f, 0f, this.m_CurrentProgressAngle);
	}

	public void AddAngle(float angle)
	{
		this.m_CurrentAngle += angle;
		// Clamps to -25..60, so adding 50 at 30 gives 60.
		this.m_CurrentAngle = Mathf.Clamp(this.m_CurrentAngle, -25f, 60f);
	}

	public void Fire()
	{
		this.m_FireOk = true;
		this.m_AttachedGun.Fire();
	}

	private void FixedUpdate()
	{
		this.SetGunAngle();
	}
}
