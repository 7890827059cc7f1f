/*
 * Enemy with no behaviour of its own beyond a blue editor gizmo.
 */
using UnityEngine;

public class Pig : Enemy 
{
	void OnDrawGizmos() 
    {
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(transform.position, 1f);
    }
}
