using UnityEngine;

/// <summary>
/// Flip-book animation: shows m_Frames one after another on the SpriteRenderer at m_FrameRate.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] m_Frames;
    public float m_FrameRate = 12.0f;
    public bool m_Loop = true;

    SpriteRenderer m_SpriteRenderer;
    float m_Timer = 0.0f;

    void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        m_Timer = 0.0f;
    }

    void Update()
    {
        m_Timer += Time.deltaTime;
        int frame = (int)(m_Timer * m_FrameRate);
        if (m_Loop)
            frame %= m_Frames.Length;
        else if (frame >= m_Frames.Length)
            frame = m_Frames.Length - 1;

        m_SpriteRenderer.sprite = m_Frames[frame];
    }
}
