using UnityEngine;

/// <summary>
/// Holds a pause time setting only; nothing else happens here.
/// </summary>
public class Pauser : MonoBehaviour {

	public float m_PauseTimer = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
