/*
 * Adds an empty component whose only method, Start, does nothing.
 */
using UnityEngine;
public class GUICamera : MonoBehaviour
{
	private void Start()
	{
	}
}
