/*
 * Sends a single SendMessage call to a target the first time an Auto-tagged collider enters.
 * m_Activated blocks every later entry, even when no target or function name is set.
 */
using UnityEngine;
public class FunctionCallTrigger : MonoBehaviour
{
	public bool m_Activated;
	public MonoBehaviour m_TargetObject;
	public string m_FunctionName;
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Auto") && !this.m_Activated)
		{
			this.m_Activated = true;
			if (this.m_TargetObject != null && this.m_FunctionName.Length > 0)
			{
				this.m_TargetObject.SendMessage(this.m_FunctionName);
			}
		}
	}
}
