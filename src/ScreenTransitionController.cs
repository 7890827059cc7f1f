using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one screen at a time. InScreen hides the current screen and remembers it, so
/// ShowPreviousScreen can go back; UnloadScreen closes the current screen with nothing in its place.
/// </summary>
public class ScreenTransitionController : MonoBehaviour
{
    public enum eScreen
    {
        NONE,
        MAIN_MENU,
        LEVEL_SELECT,
        WORK_SHOP,
        STORE,
        SETTINGS,
        CREDITS,
        PAUSE_MENU,
        LEVEL_COMPLETE,
        LEVEL_FAILED,
    }

    [System.Serializable]
    public class ScreenDefine
    {
        public eScreen m_Screen;
        public Screens m_ScreenObject;
    }

    public ScreenDefine[] m_Screens;
    public eScreen m_CurrentScreen = eScreen.NONE;

    private List<eScreen> m_History = new List<eScreen>();

    public static ScreenTransitionController Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        // Screens start hidden; they wake when first shown.
        for (int i = 0; i < m_Screens.Length; i++)
        {
            m_Screens[i].m_ScreenObject.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public Screens GetScreen(eScreen screen)
    {
        for (int i = 0; i < m_Screens.Length; i++)
        {
            if (m_Screens[i].m_Screen == screen)
                return m_Screens[i].m_ScreenObject;
        }
        return null;
    }

    /// <summary>
    /// The new screen becomes current before the old one hides, so an UnloadScreen call from the
    /// old screen's Hide leaves the new one alone.
    /// </summary>
    public void InScreen(eScreen screen)
    {
        if (m_CurrentScreen != screen && m_CurrentScreen != eScreen.NONE)
        {
            Screens current = GetScreen(m_CurrentScreen);
            m_History.Add(m_CurrentScreen);
            m_CurrentScreen = screen;
            if (current != null)
                current.Hide();
        }

        m_CurrentScreen = screen;
        Screens next = GetScreen(screen);
        if (next != null)
            next.Show();
    }

    public void ShowPreviousScreen()
    {
        if (m_History.Count == 0)
        {
            UnloadScreen(m_CurrentScreen);
            return;
        }

        eScreen previous = m_History[m_History.Count - 1];
        m_History.RemoveAt(m_History.Count - 1);

        Screens current = GetScreen(m_CurrentScreen);
        m_CurrentScreen = previous;
        if (current != null)
            current.Hide();

        Screens next = GetScreen(previous);
        if (next != null)
            next.Show();
    }

    /// <summary>
    /// Acts only on the current screen: it is hidden and no screen is current afterwards. Screens
    /// call this from their own Hide, which then finds it no longer current and stops.
    /// </summary>
    public void UnloadScreen(eScreen screen)
    {
        if (screen != m_CurrentScreen || screen == eScreen.NONE)
            return;

        m_CurrentScreen = eScreen.NONE;
        m_History.Clear();

        Screens current = GetScreen(screen);
        if (current != null)
            current.Hide();
    }
}
