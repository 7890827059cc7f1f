/*
 * The text property reads the first TextMesh found on this object or its children, returning empty
 * if none, and writes the value to every such TextMesh.
 */
using UnityEngine;

public class SA_Label : MonoBehaviour {

	public string text {

		get {

			if(gameObject == null) {
				return string.Empty;
			}

			TextMesh tm = gameObject.GetComponentInChildren<TextMesh>();

			if(tm != null) {
				return tm.text;
			}

			return string.Empty;
		}

		set {

			if(gameObject == null) {
				return;
			}

			TextMesh[] mesh = gameObject.GetComponentsInChildren<TextMesh>();

			foreach(TextMesh tm in mesh) {
				if(tm != null) {
					tm.text = value;
				}
			}

		}
	}
}
