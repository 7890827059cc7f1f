using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Slide show of the world about to be played, shown by the loading screen while the level loads.
/// Slides change every m_SlideTime seconds and the last one loops back to the first.
/// </summary>
public class InbetweenController : MonoBehaviour
{
    [System.Serializable]
    public class SlideSet
    {
        public Sprite[] m_Slides;
    }

    /// <summary>
    /// One set per world, indexed by level - 1.
    /// </summary>
    public SlideSet[] m_SlideSets;
    public Image m_SlideImage;
    public float m_SlideTime = 2.5f;
    public float m_FadeTime = 0.5f;

    private Sprite[] m_CurrentSlides;
    private int m_CurrentSlide;

    public void StartSlideShow(LevelSelect.eLevels level)
    {
        CancelInvoke("NextSlide");

        m_CurrentSlides = m_SlideSets[(int)level - 1].m_Slides;
        m_CurrentSlide = -1;
        NextSlide();

        if (m_CurrentSlides.Length > 1)
            InvokeRepeating("NextSlide", m_SlideTime, m_SlideTime);
    }

    void NextSlide()
    {
        m_CurrentSlide = (m_CurrentSlide + 1) % m_CurrentSlides.Length;

        m_SlideImage.DOKill();
        m_SlideImage.sprite = m_CurrentSlides[m_CurrentSlide];
        Color clear = Color.white;
        clear.a = 0f;
        m_SlideImage.color = clear;
        m_SlideImage.DOFade(1f, m_FadeTime).SetEase(Ease.InOutQuad);
    }

    void OnDisable()
    {
        CancelInvoke("NextSlide");
    }
}
