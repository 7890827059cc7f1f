using UnityEngine;

public class GiantWheel : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// iTween RotateBy counts full turns: one revolution every 15 seconds, looping forever.
		iTween.RotateBy(gameObject, iTween.Hash("z", 1f, "looptype", iTween.LoopType.loop, "time", 15f, "easetype", iTween.EaseType.linear));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
