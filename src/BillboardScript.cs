using UnityEngine;

/// <summary>
/// Keeps a flat sprite facing the camera every frame; Camera.main must exist.
/// </summary>
public class BillboardScript : MonoBehaviour {
	public void Main () {
    }
	
	// Update is called once per frame
	public void Update () {
        transform.LookAt(Camera.main.transform.position);
        // LookAt aims local forward at the camera. This +90 degree turn about local x leaves local
        // up pointing at it.
        transform.Rotate(Vector3.left * -90);
        //turn 90 degrees
    }
}
