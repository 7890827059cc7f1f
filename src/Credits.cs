/*
 * Credits screen. Three buttons open external pages with a click sound, and the close button
 * returns to the previous screen only when credits is the current screen. Hide fades every child
 * image and text to transparent over 0.5 s, caching both arrays, inactive children included, the
 * first time it runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Credits : Screens
{
    private Image[] m_ChildImages;
    private Text[] m_ChildTexts;

    public void FacebookClicked()
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		Application.OpenURL("http://www.facebook.com/obvenix");
    }

    public void TwitterClicked()
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		Application.OpenURL("http://www.twitter.com/obvenix");
    }

    public void SiteLinkClicked()
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
        Application.OpenURL("http://www.obvenix.com");
    }

    public override void Show()
    {
        print("AA");
        base.Show();
    }

    public void ShowCreditsComplete()
    {
    
    }

    public void CloseClicked()
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);

		// The check keeps a close click from changing screens when credits is not the screen on
		// display.
		if(ScreenTransitionController.Instance.m_CurrentScreen == ScreenTransitionController.eScreen.CREDITS)
			ScreenTransitionController.Instance.ShowPreviousScreen();
    }
    public override void Hide()
    {
        base.Hide();

        if (m_ChildImages == null)
            m_ChildImages = GetComponentsInChildren<Image>(true);

        if (m_ChildImages != null)
        {
            int imagesLength = m_ChildImages.Length;
            for (int i = 0; i < imagesLength; i++)
            {
                // DOKill stops any running fade on the element before the fade-out starts, so two
                // tweens never drive the same alpha.
                m_ChildImages[i].DOKill();
                m_ChildImages[i].DOFade(0, 0.5f).SetEase<Tweener>(Ease.InQuad);
            }
        }

        if (m_ChildTexts == null)
            m_ChildTexts = GetComponentsInChildren<Text>(true);

        if (m_ChildTexts != null)
        {
            int textsLength = m_ChildTexts.Length;
            for (int i = 0; i < textsLength; i++)
            {
                m_ChildTexts[i].DOKill();
                m_ChildTexts[i].DOFade(0, 0.5f).SetEase<Tweener>(Ease.InQuad);
            }
        }
    }

    public void HideCreditsComplete()
    {
   

    }
}
