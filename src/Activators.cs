/*
 * Base component whose Activate does nothing until a subclass overrides it.
 */
using UnityEngine;

public class Activators : MonoBehaviour
{
	public bool m_Activated = false;

	public virtual void Activate()
	{}
}
