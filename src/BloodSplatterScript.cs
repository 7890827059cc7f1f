using UnityEngine;

/// <summary>
/// Settings holder for blood splatters. Its own Main and Update do nothing, so these fields matter
/// only where other code reads them.
/// </summary>
public class BloodSplatterScript : MonoBehaviour {

	public Transform 							bloodPrefab;		//Indicate the blood prefab for instantiate
	public int    								maxAmountBloodPrefabs = 20;	//Indicate the maximun blood prefab for instantiate and rotate
	private GameObject[]				bloodInstances;		// save all intantiated bloods indside of a array
	public Transform							bloodPosition;		// position to instantiate the blood
	public Transform							bloodRotation;		// rotation for instantiate blood
	public int									bloodLocalRotationYOffset;	// to solve the gameObject create each time in the same position

	public void Main () {       
	}
	
	// Update is called once per frame
	public void Update () {
	}
}
