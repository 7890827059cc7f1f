/*
 * Subscribes empty tap and touch-down handlers to EasyTouch while enabled and removes them on
 * disable or destroy. It holds a run flag toggled by Run and Stop, and a GunConnector looked up in
 * Start.
 */
using UnityEngine;
using DG.Tweening;

public class AutoTouchArea : MonoBehaviour
{
	public bool 		m_Run = false;

	public GunConnector m_GunConnector;
	public UnityEngine.Camera	m_MainCamera;

	#region UNITY_EVENTS
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
		EasyTouch.On_TouchDown += On_TouchDown;
	}

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}



	void UnsubscribeEvent()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_TouchDown -= On_TouchDown;
	}
	#endregion



	public void Run()
	{
		m_Run = true;
	}

	public void Stop()
	{
		m_Run = false;
	}




	void Update()
	{
		
	}
	

	void On_TouchDown(Gesture gesture)
	{
		
	}

	void On_SimpleTap(Gesture gesture)
	{
		
	}

	void Start()
	{
		m_GunConnector = FindObjectOfType<GunConnector>();
	}
}
