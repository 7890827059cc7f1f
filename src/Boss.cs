using UnityEngine;

/// <summary>
/// Base of the stage 7 bosses (Monkey, Osa). BossActivator or DynamicLoader activates it; player
/// bullets take its health down, and at zero the boss goes and the stage is complete. The
/// remaining health is kept in PlayerPrefs "BOSS_HEALTH" (0..1) for LevelFailedScreen.
/// </summary>
public class Boss : MonoBehaviour
{
    public bool m_Active = false;
    public int m_Health = 3000;

    private int m_StartHealth;
    private bool m_Paused = false;

    void Awake()
    {
        m_StartHealth = m_Health;
    }

    public virtual void Start()
    {
        SaveHealth();
    }

    /// <summary>
    /// Every activation starts a full-health fight.
    /// </summary>
    public virtual void Activate()
    {
        m_Health = m_StartHealth;
        m_Active = true;
        SaveHealth();
    }

    public virtual void Deactivate()
    {
        m_Active = false;
        CancelInvoke();
    }

    public virtual void FixedUpdate()
    {
        // The boss freezes where it is once the player has lost.
        if (m_Active && !m_Paused && Game.Instance.m_GameOver)
        {
            Pause();
        }
    }

    public virtual void TakeDamage(int damage)
    {
        if (!m_Active)
            return;

        m_Health -= damage;
        if (m_Health < 0)
            m_Health = 0;
        SaveHealth();

        // Dies once the subclass's own TakeDamage has run, so Deactivate also stops what that
        // started.
        if (m_Health == 0)
        {
            Invoke("Die", 0f);
        }
    }

    /// <summary>
    /// Health left as a fraction of the starting health, 0..1.
    /// </summary>
    public float GetHealthPercentage()
    {
        return Mathf.Clamp01((float)m_Health / m_StartHealth);
    }

    public void Unpause()
    {
        m_Paused = false;
        iTween.Resume(gameObject);
    }

    void Pause()
    {
        m_Paused = true;
        m_Active = false;
        CancelInvoke();
        iTween.Pause(gameObject);
    }

    void Die()
    {
        Deactivate();
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_AUTO_CRASH);
        Game.Instance.CameraShake();
        gameObject.SetActive(false);
        Game.Instance.MoveComplete();
    }

    void SaveHealth()
    {
        PlayerPrefs.SetFloat("BOSS_HEALTH", GetHealthPercentage());
    }
}
