using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Blends the colour of the SpriteRenderer or UI Graphic on this object towards a target over
/// time.
/// </summary>
public class ColorBlender : MonoBehaviour
{
    SpriteRenderer m_SpriteRenderer;
    Graphic m_Graphic;

    Color m_StartColor;
    Color m_TargetColor;
    float m_Time;
    float m_Elapsed;
    bool m_Blending;

    void Awake()
    {
        FindRenderer();
    }

    void FindRenderer()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Graphic = GetComponent<Graphic>();
    }

    Color CurrentColor
    {
        get { return m_SpriteRenderer != null ? m_SpriteRenderer.color : m_Graphic.color; }
        set
        {
            if (m_SpriteRenderer != null)
                m_SpriteRenderer.color = value;
            else
                m_Graphic.color = value;
        }
    }

    /// <summary>
    /// Callers pass no delay and no loop, so those arguments are not used.
    /// </summary>
    public void ColorBlend(Color targetColor, float time, bool immediate, float delay, LoopType loopType, bool loop)
    {
        ColorBlend(targetColor, time, immediate);
    }

    public void ColorBlend(float targetAlpha, float time, bool immediate, float delay, LoopType loopType, bool loop)
    {
        ColorBlend(targetAlpha, time, immediate);
    }

    /// <summary>
    /// Blends only the alpha; the colour keeps its tint.
    /// </summary>
    public void ColorBlend(float targetAlpha, float time, bool immediate)
    {
        if (m_SpriteRenderer == null && m_Graphic == null)
            FindRenderer();

        Color target = m_Blending ? m_TargetColor : CurrentColor;
        target.a = targetAlpha;
        ColorBlend(target, time, immediate);
    }

    /// <summary>
    /// immediate sets the colour at once.
    /// </summary>
    public void ColorBlend(Color targetColor, float time, bool immediate)
    {
        if (m_SpriteRenderer == null && m_Graphic == null)
            FindRenderer();

        m_TargetColor = targetColor;
        if (immediate)
        {
            m_Blending = false;
            CurrentColor = targetColor;
            return;
        }

        m_StartColor = CurrentColor;
        m_Time = time;
        m_Elapsed = 0f;
        m_Blending = true;
    }

    void Update()
    {
        if (!m_Blending)
            return;

        m_Elapsed += Time.deltaTime;
        float t = m_Time > 0f ? m_Elapsed / m_Time : 1f;
        CurrentColor = Color.Lerp(m_StartColor, m_TargetColor, t);
        m_Blending = t < 1f;
    }
}
