/*
 * When a collider tagged "Auto" enters this trigger, initializes and activates the linked enemy,
 * then deactivates this trigger's own object so it cannot fire again.
 */
using UnityEngine;

public class ActivateEnemy : MonoBehaviour 
{
	public Enemy m_Enemy = null;
	public bool m_Activated = false; 

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.CompareTag("Auto"))
		{
			if(!m_Activated)
			{
				m_Enemy.InitEnemy();
				m_Enemy.Activate();
				gameObject.SetActive(false);
			}
		}
	}
}
