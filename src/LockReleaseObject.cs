using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the traps that hold something locked until released (Crane, ForestSpikeTrap).
/// DynamicLoader calls Reset then Activate on spawn and reuses one whose m_Active is false.
/// Release, from the sucker gun, the radar beam or a turret shot, makes the trap harmless.
/// </summary>
public class LockReleaseObject : MonoBehaviour
{
    public bool m_Active = false;

    public virtual void Reset()
    {
        m_Active = false;
    }

    public virtual void Activate()
    {
        m_Active = true;
    }

    public virtual void Release()
    {
        m_Active = false;
    }

    public virtual void RadarBeamHit()
    {
        Release();
    }

    /// <summary>
    /// Hit by the Despicable turret's bullet.
    /// </summary>
    public void Despicable()
    {
        Release();
    }

    public virtual void OnDestroy()
    {
        transform.DOKill();
        iTween.Stop(gameObject, true);
    }

    /// <summary>
    /// Past the end of the screen the trap is done and free for reuse.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("EndAction"))
        {
            m_Active = false;
        }
    }
}
