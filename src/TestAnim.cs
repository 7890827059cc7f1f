using UnityEngine;

public class TestAnim : MonoBehaviour {

	public SpriteAnimator m_SpriteAnimator;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
