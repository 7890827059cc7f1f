/*
 * Gives the renderer its own copy of its material on wake, so changing texture affects only this
 * object.
 */
using UnityEngine;

public class SA_Texture : MonoBehaviour {

	void Awake() {
		GetComponent<Renderer>().material = new Material(GetComponent<Renderer>().material);
	}
	
	public Texture texture {
		get {
			return GetComponent<Renderer>().material.mainTexture;
		}
		set {
			GetComponent<Renderer>().material.mainTexture = value;
		}
	}
}
