using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger area that collects the enemies (tag "Enemy") inside it. The owner reads m_Objects and
/// empties it with ClearObjects; stay callbacks fill it again each physics step.
/// </summary>
public class EnemyDetector : Detector<GameObject>
{
    protected override GameObject Find(Collider2D other)
    {
        return other.CompareTag("Enemy") ? other.gameObject : null;
    }
}

/// <summary>
/// Collects in m_Objects what Find returns for each collider inside the trigger.
/// </summary>
public abstract class Detector<T> : MonoBehaviour where T : Object
{
    public List<T> m_Objects = new List<T>();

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

    protected abstract T Find(Collider2D other);

    void Add(Collider2D other)
    {
        T found = Find(other);
        if (found != null && !m_Objects.Contains(found))
        {
            m_Objects.Add(found);
        }
    }
}
