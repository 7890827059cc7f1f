/*
 * Keeps a title and a shadow TextMesh showing the same string. The static text property searches
 * the scene for a status bar on each access, returning empty or doing nothing when none exists.
 */
using UnityEngine;



public class SA_StatusBar : MonoBehaviour {


		public TextMesh title;
		public TextMesh shadow;




		public void SetText(string text) {
			title.text = text;
			shadow.text = text;
		}


		public static string text {
			get {

				SA_StatusBar statusBar = FindObjectOfType<SA_StatusBar>();

				if(statusBar == null) {
					return string.Empty;
				}

				return statusBar.title.text;
			}
			set {
				SA_StatusBar statusBar = FindObjectOfType<SA_StatusBar>();

				if(statusBar == null) {
					return;
				}

				statusBar.SetText(value);
			}
		}


}
