using UnityEngine;

/// <summary>
/// The main menu scene's driver: opens the main menu screen, or the level select when a level
/// scene asked for it through "ShowLevelSelect", and routes the menu buttons to their screens.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public delegate void KaakaMuttai();

    /// <summary>
    /// Raised when the menu has opened its first screen, and when it opens the workshop (which
    /// listens only while shown), so screens can set themselves up.
    /// </summary>
    public static event KaakaMuttai OnKaakaMuttai;

    public static MainMenuController Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void Start()
    {
        Time.timeScale = 1f;

        ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.MAIN_MENU);

        // The flag is one-shot: cleared as soon as the level select has been opened for it.
        if (PlayerPrefs.GetInt("ShowLevelSelect", 0) == 1)
        {
            PlayerPrefs.SetInt("ShowLevelSelect", 0);
            PlayerPrefs.Save();
            ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.LEVEL_SELECT);
        }

        if (OnKaakaMuttai != null)
            OnKaakaMuttai();
    }

    public void PlayClicked()
    {
        ShowScreen(ScreenTransitionController.eScreen.LEVEL_SELECT);
    }

    public void WorkshopClicked()
    {
        ShowScreen(ScreenTransitionController.eScreen.WORK_SHOP);
        if (OnKaakaMuttai != null)
            OnKaakaMuttai();
    }

    public void StoreClicked()
    {
        ShowScreen(ScreenTransitionController.eScreen.STORE);
    }

    public void SettingsClicked()
    {
        ShowScreen(ScreenTransitionController.eScreen.SETTINGS);
    }

    public void CreditsClicked()
    {
        ShowScreen(ScreenTransitionController.eScreen.CREDITS);
    }

    public void BackClicked()
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK);
        if (ScreenTransitionController.Instance.m_CurrentScreen != ScreenTransitionController.eScreen.MAIN_MENU)
            ScreenTransitionController.Instance.ShowPreviousScreen();
    }

    void ShowScreen(ScreenTransitionController.eScreen screen)
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK);
        ScreenTransitionController.Instance.InScreen(screen);
    }
}
