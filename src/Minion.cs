/*
 * Enemy with no behaviour of its own beyond a yellow editor gizmo.
 */
using UnityEngine;


public class Minion : Enemy
{
	void OnDrawGizmos() 
    {
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position, 1f);
    }
}
