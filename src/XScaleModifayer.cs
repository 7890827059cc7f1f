/*
 * Scales the object so its bounds width equals XMaxSize percent of the screen width, once on wake
 * and then every physics step unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly;
	public bool calulateStartOnly;
	public float XMaxSize = 10.0f;

	void Awake() {
		Calculate();
	}

	void FixedUpdate() {
		if(!calulateStartOnly) {
			Calculate();
		}
	}
	
	public void Calculate() {
		Rect bounds = PreviewScreenUtil.getObjectBounds(gameObject);
		
		float maxSize = Screen.width / 100f * XMaxSize;
		
		// With scaleDownOnly, an object already narrower than the target keeps its scale.
		if(bounds.width < maxSize && scaleDownOnly){
			return;
		}
		
		// For example, a 1000-pixel-wide screen with XMaxSize 10 gives a target of 100; bounds 200
		// wide give a scale of 0.5, applied to the current scale.
		float scale = maxSize / bounds.width;
		
		transform.localScale *= scale;	
	}
	
}
