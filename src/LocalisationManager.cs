using UnityEngine;

/// <summary>
/// Holds the player's language; LanguageChanger picks its sprites by m_CurrentLanguage.
/// </summary>
public class LocalisationManager : MonoBehaviour
{
    public enum eLanguages
    {
        LANGUAGE_ENGLISH = 0,
        LANGUAGE_TAMIL,
    };

    public eLanguages m_CurrentLanguage = eLanguages.LANGUAGE_ENGLISH;

    public static LocalisationManager Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        m_CurrentLanguage = (eLanguages)PlayerPrefs.GetInt("LANGUAGE", (int)m_CurrentLanguage);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Settings button action (int so a button can pass it): saves the choice, reports it and
    /// refreshes every language sprite in the scene.
    /// </summary>
    public void SetLanguage(int language)
    {
        m_CurrentLanguage = (eLanguages)language;
        PlayerPrefs.SetInt("LANGUAGE", language);
        PlayerPrefs.Save();

        if (AnalyticsManager.Instance != null)
            AnalyticsManager.Instance.LanguageUsed(m_CurrentLanguage.ToString());

        LanguageChanger[] changers = FindObjectsOfType<LanguageChanger>();
        for (int i = 0; i < changers.Length; i++)
        {
            changers[i].OnEnable();
        }
    }
}
