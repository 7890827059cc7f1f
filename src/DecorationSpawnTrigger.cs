/*
 * One-shot trigger: the first Auto-tagged collider to enter asks Decorations to move the matching
 * decoration to m_SpawnPosition, and m_Activated blocks any repeat.
 */
using UnityEngine;

public class DecorationSpawnTrigger : MonoBehaviour
{
    public DecorationID.eDecorations m_CurrentDecoration;
    public Vector3 m_SpawnPosition = Vector3.zero;
    public bool m_Activated = false;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Auto") && !m_Activated)
        {
            m_Activated = true;
            Decorations.Instance.SpawnDecoration(m_CurrentDecoration, m_SpawnPosition);
        }
    }
}
