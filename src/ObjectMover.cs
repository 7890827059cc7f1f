/*
 * Moves its object by direction times amount at a constant speed, first stopping any running
 * iTween on it.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
	

	public void Move(Vector3 direction, float amount, float speed)
	{
		iTween.Stop(gameObject);
		iTween.MoveBy(gameObject, iTween.Hash(	"amount", direction*amount, 
			"speed", speed,
			"easetype", iTween.EaseType.linear
		));
	}
}
