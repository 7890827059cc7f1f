using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger area that collects the enemies (tag "Enemy") inside it. The owner reads m_Objects and
/// empties it with ClearObjects; stay callbacks fill it again each physics step.
/// </summary>
public class EnemyDetector : MonoBehaviour
{
    public List<GameObject> m_Objects = new List<GameObject>();

    public void ClearObjects()
    {
        m_Objects.Clear();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Add(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Add(other);
    }

    void Add(Collider2D other)
    {
        if (other.CompareTag("Enemy") && !m_Objects.Contains(other.gameObject))
        {
            m_Objects.Add(other.gameObject);
        }
    }
}
