/*
 * Turns a drag on this object's collider into a gun angle. The vertical distance from the press
 * point, scaled by sensitivity and m_AngleMultiplier, becomes a target; the current angle eases
 * toward it within level limits and is written to the GunConnector, with a fire call on every
 * press and drag frame. While released, FixedUpdate decays the angle toward zero and shows the
 * swipe hints; while held, it hides them.
 */
using DG.Tweening;
using UnityEngine;

public class GunJoyStick : MonoBehaviour
{
	private float m_CurrentAngle;

	private float m_TargetAngle;

	private bool m_Down;

	private Vector2 m_MouseDownPosition = Vector2.zero;

	private GunConnector m_GunConnector;

	public Camera m_GUICamera;

	public float m_AngleMultiplier = 2f;

	public float m_RotationSpeed = 2f;

	public float m_RestingDamping = 0.98f;

	public float m_MaxAngle = 45f;

	public float m_MinAngle;

	private float m_Timer = 1f;

	public ColorBlender m_ColorBlender;

	public float m_Sensitivity = 0.09f;

	public GameObject m_UpArrow;

	public GameObject m_DownArrow;

	public ColorBlender m_SwipeText;

	public ColorBlender m_UpDownText;

	private void Awake()
	{
		m_GunConnector = FindObjectOfType<GunConnector>();
	}

	private void Start()
	{
		// Ocean and sky levels allow aiming down to -60; all other levels stop at -10.
		if (Game.Instance.m_Level == LevelSelect.eLevels.LEVEL_OCEAN || Game.Instance.m_Level == LevelSelect.eLevels.LEVEL_SKY)
		{
			m_MinAngle = -60f;
			m_MaxAngle = 70f;
		}
		else
		{
			m_MinAngle = -10f;
			m_MaxAngle = 70f;
		}
		// A screen whose dpi is unknown reports 0 and is taken as 260.
		m_Sensitivity = 0.05f * ((Screen.dpi > 0f ? Screen.dpi : 260f) / 260f);
	}

	private float GetAngle(Vector2 position)
	{
		// Only the y offset counts: dragging 200 pixels up at sensitivity 0.05 gives 10, which the
		// default multiplier of 2 doubles to 20.
		return (position - m_MouseDownPosition).y * m_Sensitivity;
	}

	private void Rotategun(float angle)
	{
		m_TargetAngle = angle * m_AngleMultiplier;
		// Eases by a per-frame fraction; with speed 2 and a delta of 0.02 it moves 4% of the way
		// to the target.
		m_CurrentAngle = Mathf.Lerp(m_CurrentAngle, m_TargetAngle, m_RotationSpeed * Time.deltaTime);
		m_CurrentAngle = Mathf.Clamp(m_CurrentAngle, m_MinAngle, m_MaxAngle);
		if (m_GunConnector != null)
		{
			m_GunConnector.m_CurrentProgressAngle = m_CurrentAngle;
			// Called on every press and drag frame; Gun's own delay limits the real shot rate.
			m_GunConnector.Fire();
		}
	}

	private void Rest()
	{
		// With damping 0.98 the angle loses 2% per fixed step, so 40 becomes 39.2.
		m_CurrentAngle *= m_RestingDamping;
		m_TargetAngle = m_CurrentAngle;
		if (m_GunConnector != null)
		{
			m_GunConnector.m_CurrentProgressAngle = m_CurrentAngle;
		}
	}

	private void OnMouseDrag()
	{
		Vector3 position = Input.mousePosition;
		m_Down = true;
		Rotategun(GetAngle(position));
	}

	private void OnMouseDown()
	{
		m_MouseDownPosition = Input.mousePosition;
		m_Down = true;
		m_ColorBlender.ColorBlend(0f, 0.5f, false, 0f, LoopType.Yoyo, false);
		// The press position equals the stored down position, so this first call aims toward 0 and
		// fires.
		Rotategun(GetAngle(m_MouseDownPosition));
	}

	private void OnMouseUp()
	{
		m_Down = false;
		m_ColorBlender.ColorBlend(1f, 0.5f, false, 0f, LoopType.Yoyo, false);
	}

	private void OnMouseUpAsButton()
	{
		m_Down = false;
		m_ColorBlender.ColorBlend(1f, 0.5f, false, 0f, LoopType.Yoyo, false);
	}

	private void FixedUpdate()
	{
		if (!m_Down)
		{
			m_SwipeText.gameObject.SetActive(true);
			m_UpDownText.gameObject.SetActive(true);
			m_DownArrow.SetActive(true);
			m_UpArrow.SetActive(true);
			// The timer rises while released and falls while held, at four units per second, and
			// is clamped to 0..1.
			m_Timer += 4f * Time.fixedDeltaTime;
			Rest();
		}
		else
		{
			m_SwipeText.gameObject.SetActive(false);
			m_UpDownText.gameObject.SetActive(false);
			m_DownArrow.SetActive(false);
			m_UpArrow.SetActive(false);
			m_Timer -= 4f * Time.fixedDeltaTime;
		}
		m_Timer = Mathf.Clamp01(m_Timer);
	}
}
