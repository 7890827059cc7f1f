using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled particle effect handed out by BulletsCollector. Respawn takes it out of the pool, Emit
/// plays it, and once every particle system has died it hides itself and is free again.
/// </summary>
public class ExplosionEffect : MonoBehaviour
{
    public enum eExplosionEffect
    {
        EFFECT_VULCAN_BULLET_BURST,
        EFFECT_PLANT_BULLET_EXPLOSION,
    };

    public bool m_Free = true;

    private ParticleSystem[] m_ParticleSystems;

    public void InitExplosion()
    {
        m_ParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
        m_Free = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the effect busy at once, so a second request in the same frame gets another one.
    /// </summary>
    public void Respawn()
    {
        m_Free = false;
        StopCoroutine("WaitForEnd");
        gameObject.SetActive(true);
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            m_ParticleSystems[i].Stop();
        }
    }

    /// <summary>
    /// Plays every particle system and emits count extra particles on each.
    /// </summary>
    public void Emit(int count)
    {
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            m_ParticleSystems[i].Play(false);
            m_ParticleSystems[i].Emit(count);
        }
        StopCoroutine("WaitForEnd");
        StartCoroutine("WaitForEnd");
    }

    IEnumerator WaitForEnd()
    {
        yield return null;
        while (IsAlive())
        {
            yield return new WaitForSeconds(0.1f);
        }
        Free();
    }

    bool IsAlive()
    {
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            if (m_ParticleSystems[i].IsAlive(false))
                return true;
        }
        return false;
    }

    void Free()
    {
        m_Free = true;
        gameObject.SetActive(false);
    }
}
