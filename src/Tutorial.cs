using UnityEngine;

/// <summary>
/// HUD tutorial overlay: one child panel per eTutorial, shown one at a time.
/// </summary>
public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Indexes m_Tutorials, so the array must be ordered to match.
    /// </summary>
    public enum eTutorial
    {
        LIVES = 0,
        FIRE_DOWN,
        FIRE_UP,
        SWIPE_UP_DOWN,
        DRAG_DROP_SPELL,
        USE_SPELL,
        TUTORIAL_TOTAL
    };

    public GameObject[] m_Tutorials;
    public bool m_TutorialRunning = false;

    /// <summary>
    /// The spell tutorial points at the first loaded spell button and is recorded as shown, so
    /// SpellManager asks for it only once.
    /// </summary>
    public void ShowTutorial(eTutorial tutorial)
    {
        for (int i = 0; i < m_Tutorials.Length; i++)
        {
            m_Tutorials[i].SetActive(i == (int)tutorial);
        }

        if (tutorial == eTutorial.USE_SPELL)
        {
            SpellButton button = SpellManager.Instance.GetFirstOccupiedSpellButton();
            if (button != null)
                m_Tutorials[(int)tutorial].transform.position = button.transform.position;

            PlayerPrefs.SetInt("SPELL_USE_TUTORIAL_SHOWN", 1);
            PlayerPrefs.Save();
        }

        m_TutorialRunning = true;
    }

    /// <summary>
    /// Lets the HUD entry animation that TutorialCheck paused carry on.
    /// </summary>
    public void HideTutorial()
    {
        for (int i = 0; i < m_Tutorials.Length; i++)
        {
            m_Tutorials[i].SetActive(false);
        }

        m_TutorialRunning = false;
        gameObject.SetActive(false);

        if (GUIController.Instance != null)
            GUIController.Instance.ResumeAppear();
    }
}
