/*
 * Records the local position and rotation when Init runs and restores them on ResetTransform.
 * Calling ResetTransform before Init applies whatever the serialized fields hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositionResetter : MonoBehaviour {

	public Vector3 m_InitialPosition;
	public Quaternion m_InitialRotation;

	void Awake()
    {
	}

	public void Init() {
		m_InitialPosition = transform.localPosition;
		m_InitialRotation = transform.localRotation;
	}
	

	// Use this for initialization
	void Start () {
	
	}

	public void ResetTransform()
    {
		transform.localPosition = m_InitialPosition;
		transform.localRotation = m_InitialRotation;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
