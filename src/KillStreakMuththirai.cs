using UnityEngine;

public class KillStreakMuththirai : MonoBehaviour
{

    public SpriteRenderer m_Badge;
    public SpriteRenderer m_Glow;
    public SpriteRenderer m_Spinner;
    public TextMesh m_XText;
    // Use this for initialization
    void Start()
    {

    }

    public void SetText(string text)
    {
        m_XText.text = text;
    }

    /// <summary>
    /// Hides the badge by making its sprites and text fully transparent and turning off the glow.
    /// </summary>
    public void FadeOut()
    {
        Color temp = Color.white;
        temp.a = 0.0f;
        m_Glow.gameObject.SetActive(false);
        m_XText.color = temp;
        m_Badge.color = temp;
        m_Spinner.color = temp;
    }

    /// <summary>
    /// Text shows fully opaque while badge and spinner stay at 30% alpha.
    /// </summary>
    public void FadeIn()
    {
        m_Glow.gameObject.SetActive(true);
        m_XText.color = Color.white;

        Color temp = Color.white;
        temp.a = 0.3f;
        m_Badge.color = temp;
        m_Spinner.color = temp;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
