using UnityEngine;

public class Castle : MonoBehaviour
{
	public float	m_Time			= 1.0f;
	public float	m_MoveAmount	= 1.0f;

	// Use this for initialization
	void Start ()
	{
		// Relative move: bobs between the start height and start + m_MoveAmount, taking m_Time
		// seconds each way.
		iTween.MoveBy(this.gameObject, iTween.Hash("y", m_MoveAmount, "time", m_Time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInSine));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
