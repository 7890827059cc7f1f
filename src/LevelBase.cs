using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelBase : MonoBehaviour
{
    [System.Serializable]
    public class ConnectionDefine
    {
        public Button m_LevelButton;    // level button
        public float m_LevelButtonViewPosition;    // level button scroll view position
        public Transform[] m_Intermediates; // list of the intermediates dot graphics for this level button
        public GameObject m_DotsParent; // the parent dot graphics objects
    }

    public LevelSelect.eLevels m_Level;
    public Sprite m_BossActive;
    public Sprite m_BossInactive;
    public Image m_BossImage;
    public Image m_BossTextImage;
    public Image m_Glow;

    public ConnectionDefine[] m_ConnectionDefines;
    public Transform m_LevelIndicatorParent;

    public LevelSelectFlag m_LevelSelectFlag;

    public void SetActive()
    {
        m_BossImage.sprite = m_BossActive;
        m_BossTextImage.color = Color.red;
        m_Glow.gameObject.SetActive(true);

        FixLevelButtons();
    }


    /// <summary>
    /// Enable/Disable the dots based on weather this level connector is active
    /// </summary>
    /// <param name="parent">The dots parent object</param>
    /// <param name="enable">true to enable, false to disable</param>
    void EnableDisableDots(GameObject parent, bool enable)
    {
        Image[] graphics = parent.GetComponentsInChildren<Image>();
        foreach (Image image in graphics)
        {
            image.color = (enable) ? Color.white : Color.gray;
        }
    }

    public void FadeDownAllButtons()
    {
        // Assumes exactly eight connections; fewer in the array throws.
        for (int i = 0; i < 8; ++i)
        {
            m_ConnectionDefines[i].m_LevelButton.DOKill();
            m_ConnectionDefines[i].m_LevelButton.image.DOFade(0, 0.5f);
        }
    }

    void FixLevelButtons()
    {
        for (int i = 0; i < 8; ++i)
        {
            // Locked by default; unlocked buttons are made interactable below only while swiping
            // is on.
            m_ConnectionDefines[i].m_LevelButton.interactable = LevelSelect.m_UnlockAllLevels;
            m_ConnectionDefines[i].m_LevelButton.image.DOKill();
            // check weather this level level button is unlocked or not
            if (LevelSelect.m_UnlockAllLevels || LevelSelect.Instance.isLevelUnlocked(m_Level, i))
            {
                if (LevelSelect.Instance.m_SwipeDisabled == false)
                {
                    m_ConnectionDefines[i].m_LevelButton.interactable = true;
                }
                // Unlocked buttons tint white and their dots light; locked ones dim to 30% grey.
                m_ConnectionDefines[i].m_LevelButton.image.DOBlendableColor(Color.white, 0.5f);
                EnableDisableDots(m_ConnectionDefines[i].m_DotsParent, true);
            }
            else
            {
                m_ConnectionDefines[i].m_LevelButton.image.DOBlendableColor(new Color(0.3f, 0.3f, 0.3f, 1.0f), 0.5f);
                EnableDisableDots(m_ConnectionDefines[i].m_DotsParent, false);
            }
        }
    }

    public void SetInactive()
    {
        m_BossImage.sprite = m_BossInactive;
        m_BossTextImage.color = Color.white;
        m_Glow.gameObject.SetActive(false);

        FixLevelButtons();
    }
}
