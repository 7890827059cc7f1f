using UnityEngine;

/// <summary>
/// Base of the things in the road that hurt the vehicle on contact (m_Damage, read by Vehicle)
/// and can be shot down. Respawn arms it inactive; the subclass sets m_Active on StartAction.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public int m_Damage = 30;
    public bool m_Destroyed = false;
    public bool m_Active = false;

    public virtual void Respawn()
    {
        m_Destroyed = false;
        m_Active = false;
        gameObject.SetActive(true);
    }

    public virtual void Hit()
    {
        if (m_Destroyed)
            return;
        Die();
    }

    /// <summary>
    /// Hides the obstacle; it stays destroyed until Respawn.
    /// </summary>
    public void Die()
    {
        m_Destroyed = true;
        m_Active = false;
        gameObject.SetActive(false);
    }
}
