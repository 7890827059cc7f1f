/*
 * A breakable object whose hit points are split evenly across its damage sprites. With 10 HP and 3
 * sprites, each stage lasts 10/3 = 3 hits: the sprite changes after hits 3 and 6, and the 10th hit
 * destroys it. Destruction hides the sprite, disables the collider and plays the explosion and its
 * sound.
 */
using UnityEngine;

public class DamageStateObject : MonoBehaviour
{
    public SpriteRenderer m_Image;
    public Sprite[] m_DamageStateSprites;
    public int m_HitPoints = 10;
    private int m_StartHitPoints;
    private int m_DamageHitCounter;
    private int m_CurrentDamageState;
    private bool m_Destroyed;

    public ParticleSystem m_ExplosionEffect;
    public SoundManager.eSounds m_ExplosionSound;

    public void Hit()
    {
        // Hits after destruction are ignored.
        if (m_Destroyed)
            return;

        m_HitPoints--;
        m_DamageHitCounter--;

        if (m_HitPoints == 0)
        {
            Destroyed();
            return;
        }

        // The last sprite is kept once it is reached.
        if (m_DamageHitCounter == 0 && m_CurrentDamageState < m_DamageStateSprites.Length - 1)
        {
            m_CurrentDamageState++;
            InitHitCounter();
            SetDamageState();
        }
    }

    public void InitHitCounter()
    {
        m_DamageHitCounter = m_StartHitPoints / m_DamageStateSprites.Length;
    }

    public void SetDamageState()
    {
        m_Image.sprite = m_DamageStateSprites[m_CurrentDamageState];
    }

    public void Destroyed()
    {
        iTween.Stop(gameObject);
        m_Image.enabled = false;
        GetComponent<Collider2D>().enabled = false;
        m_Destroyed = true;
        m_ExplosionEffect.Play();
        SoundManager.Instance.PlayClip(m_ExplosionSound, 0);
    }

    void Start()
    {
        // Start HP is captured before the counter, because InitHitCounter divides it.
        m_StartHitPoints = m_HitPoints;
        InitHitCounter();
        SetDamageState();
    }
}
