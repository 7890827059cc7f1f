using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger area that collects the enemy bullets (layer "EnemyBullet") inside it. The owner reads
/// m_Objects and empties it with ClearObjects; stay callbacks fill it again each physics step.
/// </summary>
public class EnemyBulletsDetector : MonoBehaviour
{
    public List<EnemyBullet> m_Objects = new List<EnemyBullet>();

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
        if (other.gameObject.layer != LayerMask.NameToLayer("EnemyBullet"))
            return;
        EnemyBullet bullet = other.GetComponent<EnemyBullet>();
        if (bullet != null && !m_Objects.Contains(bullet))
        {
            m_Objects.Add(bullet);
        }
    }
}
