/*
 * Shows or hides the streak badge's sprites and "x" text by setting alpha and the glow's active
 * state. FadeIn shows the glow, makes the text fully opaque and leaves the badge and spinner at
 * 30% alpha.
 */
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

    public void FadeOut()
    {
        // White with zero alpha, applied to the text and both sprites so they become invisible
        // without being deactivated.
        Color transparent = Color.white;
        transparent.a = 0.0f;
        m_Glow.gameObject.SetActive(false);
        m_XText.color = transparent;
        m_Badge.color = transparent;
        m_Spinner.color = transparent;
    }

    public void FadeIn()
    {
        m_Glow.gameObject.SetActive(true);
        m_XText.color = Color.white;

        // Badge and spinner stay partly see-through (alpha 0.3), while the text is fully white.
        Color dimmed = Color.white;
        dimmed.a = 0.3f;
        m_Badge.color = dimmed;
        m_Spinner.color = dimmed;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
