/*
 * Sets the camera's orthographic size from the screen aspect on wake, then, when StartIntroMove is
 * called in a game, polls the mouse button every 0.03 seconds. Holding the button tweens a zoom
 * ratio toward 1 and releasing tweens it back to 0; ZoomUpdate maps that ratio onto sizes from the
 * start size to the start size plus 2. The m_Tweening and m_TweeningOut flags stop the poll from
 * restarting a tween that is already running, and Pause and Resume freeze both the poll and the
 * tween.
 */
using UnityEngine;

public class AspectRatioFixer : MonoBehaviour
{
	// Singleton
	public static AspectRatioFixer Instance = null;

	private Camera m_Camera = null;
	public float m_MinSize = 9.0f;
	public float m_MaxSize = 11.0f;
	private float m_CameraOrthoSize = 13.0f;
	private float m_StartOrthoSize = 13.0f;
	private bool m_InGame = false;
	private bool m_Tweening = false;
	private bool m_TweeningOut = false;
	public bool m_Pause = false;

	private float m_ZoomRatio = 1.0f;
	public float m_ZoomInSpeed = 10.0f;
	public float m_ZoomOutSpeed = 10.0f;

	public iTween.EaseType m_ZoomInEase = iTween.EaseType.easeInOutQuad;
	public iTween.EaseType m_ZoomOutEase = iTween.EaseType.easeOutBack;

	public float GetStartOrthoSize()
	{
		return m_StartOrthoSize;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// A later instance does not replace Instance, but it still configures its own camera below.
	/// </summary>
	void Awake()
	{
		// If an instance of AspectRatioFixer already exists
		if( Instance == null )
		{
			// Store current instance as singleton and return
			Instance = this;
		}

		m_Camera = GetComponent<Camera>();

		// Maps aspect 1.3 to ratio 1 and 1.8 to ratio 0; for example 1.3 gives size 11 and 16:9
		// (about 1.778) gives (0.478/0.5)=0.956, then 0.044, so about 9.09. Lerp clamps the ratio,
		// so aspects outside 1.3 to 1.8 use the bounds.
		float ratio = (m_Camera.aspect - 1.3f)/0.5f;
		ratio = 1 - ratio;
		m_CameraOrthoSize = Mathf.Lerp(m_MinSize , m_MaxSize , ratio);
		m_Camera.orthographicSize = m_CameraOrthoSize;
		// The start size is 2 below the aspect size, so a zoom ratio of 1 in ZoomUpdate returns
		// the camera to the aspect-based size.
		m_StartOrthoSize = m_CameraOrthoSize - 2;
	}

	// Use this for initialization
	void Start() 
	{ 
		 
	}

	public void StartIntroMove()
	{
		if(Game.Instance != null) m_InGame = true;
		else m_InGame = false;

		// Invoke camera movement
		if(m_InGame)
		{
			// Cancelling first keeps repeated calls from stacking several polling loops.
			CancelInvoke("CameraMatter");
			InvokeRepeating("CameraMatter" , 0.03f , 0.03f);
		}
	}

	// Pausing tweening
	public void Pause()
	{
		m_Pause = true;
		// Pause tween
		iTween.Pause(gameObject);
	}

	public void Resume()
	{
		m_Pause = false;
		// Resume tween
		iTween.Resume(gameObject);
	}

	void ZoomUpdate(float val)
	{
		m_ZoomRatio = val;
		// Ratio 0 gives the start size and ratio 1 gives the start size plus 2; a larger
		// orthographic size shows more of the world.
		m_CameraOrthoSize = Mathf.Lerp(m_StartOrthoSize , m_StartOrthoSize + 2 , m_ZoomRatio); 
		m_Camera.orthographicSize = m_CameraOrthoSize;
	}

	public void Tween()
	{
		// StopTween clears both flags and any running tween, so only one direction is ever
		// animating.
		StopTween();

		iTween.ValueTo
		(
			gameObject,
			iTween.Hash
			(
				"from", m_ZoomRatio, 
				"to", 1.0f, 
				"speed",m_ZoomOutSpeed, 
				"easetype", m_ZoomOutEase, 
				"onupdate", "ZoomUpdate",
				"onupdatetarget", gameObject,
				"name", "TweenIn"
			)
		);

		// Set after starting so CameraMatter does not call Tween again on every tick while the
		// button is held.
		m_Tweening = true;
	}
	
	public void StopTween()
	{
		m_Tweening = false;
		m_TweeningOut = false;
		
		// Deactivate tween
		iTween.Stop(gameObject);
	}

	public void TweenOut()
	{	
		StopTween();

		iTween.ValueTo
		(
			gameObject,
			iTween.Hash
			(
				"from", m_ZoomRatio , 
				"to", 0.0f , 
				"speed", m_ZoomInSpeed, 
				"easetype", m_ZoomInEase , 
				"onupdate", "ZoomUpdate",
				"onupdatetarget", gameObject,
				"name", "TweenOut"
				)
			);

		m_TweeningOut = true;
		
	}

	void CameraMatter()
	{
		// While paused the poll does nothing, so a held or released button does not start a new
		// tween.
		if(m_Pause)
		{
			return;
		}

		if(Input.GetKey(KeyCode.Mouse0))
		{
			if(!m_Tweening)
			{
				Tween();
				// Animate in zooming		
			}
		}
		else
		{
			if(!m_TweeningOut)
			{
				TweenOut();
				// Animate out zooming		
			}
		}
	}
}
