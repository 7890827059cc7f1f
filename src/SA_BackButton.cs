/*
 * Keeps one back button alive across scenes that remembers the scene where it first started. It is
 * hidden and unclickable in that scene and visible elsewhere, and a click loads that first scene.
 */
using UnityEngine;

public class SA_BackButton : DefaultPreviewButton {
	
	public static string firstLevel = string.Empty;

	void Start() {
		// Once a first button has recorded its scene, a copy loaded with a later scene removes
		// itself.
		if(firstLevel != string.Empty) {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		if(firstLevel == string.Empty) {
			firstLevel = Application.loadedLevelName;
		}
	}

	void FixedUpdate() {
		// Checked every physics step so visibility follows scene changes without any extra call.
		if(Application.loadedLevelName.Equals(firstLevel)) {
			GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
		} else {
			GetComponent<Renderer>().enabled = true;
			GetComponent<Collider>().enabled = true;
		}
	}

	protected override void OnClick() {
		base.OnClick();

		GoBack();
	}
	
	void GoBack() {
		SA_Singleton<SALevelLoader>.instance.LoadLevel(firstLevel);
	}
}
