using UnityEngine;

/// <summary>
/// Floating text popped at a kill streak: rises, fades out over m_LifeTime and destroys itself.
/// </summary>
public class ScoreText : MonoBehaviour
{
    public float m_LifeTime = 1.0f;
    public float m_RiseSpeed = 2.0f;

    TextMesh m_TextMesh;
    Color m_StartColor;
    float m_Timer = 0.0f;

    void Awake()
    {
        m_TextMesh = GetComponent<TextMesh>();
        m_StartColor = m_TextMesh.color;
    }

    void Start()
    {
        Destroy(gameObject, m_LifeTime);
    }

    public void SetText(string text)
    {
        m_TextMesh.text = text;
    }

    void Update()
    {
        m_Timer += Time.deltaTime;
        transform.position += Vector3.up * (m_RiseSpeed * Time.deltaTime);

        Color color = m_StartColor;
        color.a = m_StartColor.a * (1.0f - Mathf.Clamp01(m_Timer / m_LifeTime));
        m_TextMesh.color = color;
    }
}
