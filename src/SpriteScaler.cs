using UnityEngine;

/// <summary>
/// Scales its object from m_StartScale to m_EndScale over m_Time after m_Delay, then disables
/// itself; Spells sets the fields and calls ScaleMe for each part.
/// </summary>
public class SpriteScaler : MonoBehaviour
{
    public float m_Time = 0.5f;
    public float m_Delay = 0.0f;
    public Vector3 m_StartScale = Vector3.zero;
    public Vector3 m_EndScale = Vector3.one;

    float m_Elapsed = 0.0f;
    bool m_Scaling = false;

    public void ScaleMe()
    {
        m_Elapsed = 0.0f;
        transform.localScale = m_StartScale;
        m_Scaling = true;
        enabled = true;
    }

    void Update()
    {
        if (!m_Scaling)
            return;

        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
            return;

        float t = m_Time > 0.0f ? (m_Elapsed - m_Delay) / m_Time : 1.0f;
        transform.localScale = Vector3.Lerp(m_StartScale, m_EndScale, t);
        if (t >= 1.0f)
        {
            m_Scaling = false;
            enabled = false;
        }
    }
}
