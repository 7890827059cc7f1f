using UnityEngine;

/// <summary>
/// The particle effect inside a spell. When the spell packs up it is left behind in the world to
/// let its particles die out, then removed.
/// </summary>
public class SpellEffect : MonoBehaviour
{
    public float m_FadeOutTime = 2.0f;

    ParticleSystem[] m_ParticleSystems;

    void Awake()
    {
        m_ParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
    }

    public void Init()
    {
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            m_ParticleSystems[i].Play();
        }
    }

    public void Destroy()
    {
        transform.parent = null;
        for (int i = 0; i < m_ParticleSystems.Length; i++)
        {
            m_ParticleSystems[i].Stop();
        }
        Destroy(gameObject, m_FadeOutTime);
    }
}
