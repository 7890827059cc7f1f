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
    float m_Delay;
    float m_Elapsed;
    LoopType m_LoopType;
    bool m_Loop;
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

    public void ColorBlend(Color targetColor, float time, bool immediate)
    {
        ColorBlend(targetColor, time, immediate, 0f, LoopType.Restart, false);
    }

    /// <summary>
    /// Blends only the alpha; the colour keeps its tint.
    /// </summary>
    public void ColorBlend(float targetAlpha, float time, bool immediate)
    {
        ColorBlend(targetAlpha, time, immediate, 0f, LoopType.Restart, false);
    }

    public void ColorBlend(float targetAlpha, float time, bool immediate, float delay, LoopType loopType, bool loop)
    {
        if (m_SpriteRenderer == null && m_Graphic == null)
            FindRenderer();

        Color target = m_Blending ? m_TargetColor : CurrentColor;
        target.a = targetAlpha;
        ColorBlend(target, time, immediate, delay, loopType, loop);
    }

    /// <summary>
    /// immediate sets the colour at once. With loop the blend repeats as loopType says; the delay
    /// is waited once.
    /// </summary>
    public void ColorBlend(Color targetColor, float time, bool immediate, float delay, LoopType loopType, bool loop)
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
        m_Delay = delay;
        m_LoopType = loopType;
        m_Loop = loop;
        m_Elapsed = 0f;
        m_Blending = true;
    }

    void Update()
    {
        if (!m_Blending)
            return;

        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
            return;

        float t = m_Time > 0f ? (m_Elapsed - m_Delay) / m_Time : 1f;
        if (t < 1f)
        {
            CurrentColor = Color.Lerp(m_StartColor, m_TargetColor, t);
            return;
        }

        CurrentColor = m_TargetColor;
        if (!m_Loop)
        {
            m_Blending = false;
            return;
        }

        m_Elapsed -= m_Time;
        Color start = m_StartColor;
        switch (m_LoopType)
        {
            case LoopType.Restart:
                CurrentColor = m_StartColor;
                break;
            case LoopType.Yoyo:
                m_StartColor = m_TargetColor;
                m_TargetColor = start;
                break;
            case LoopType.Incremental:
                m_StartColor = m_TargetColor;
                m_TargetColor = new Color(2 * m_TargetColor.r - start.r, 2 * m_TargetColor.g - start.g,
                    2 * m_TargetColor.b - start.b, 2 * m_TargetColor.a - start.a);
                break;
        }
    }
}
