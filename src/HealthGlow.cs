/*
 * Sizes a glow inversely to a health ratio. At full health (1) it has zero scale, and at 0.25 it
 * has 75% of m_GlowScaleMax.
 */
using DG.Tweening;
using UnityEngine;

public class HealthGlow : MonoBehaviour
{
    public SpriteRenderer   m_GlowSprite;
    public Vector3          m_GlowScaleMax = new Vector3(1f, 1f, 1f);


    /// <summary>
    /// Starts at full health, so the glow begins hidden.
    /// </summary>
    private void Start()
    {
        GlowScale(1f);
    }
    public void GlowScale(float healthRatio)
    {
        transform.localScale = m_GlowScaleMax * (1 - healthRatio);
    }

    private void Update()
    {
    }
}
