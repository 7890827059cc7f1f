/*
 * Controls a level button's look: its big graphic and text are tinted and faded through
 * ColorBlender, and an emblem is shown from a completion flag in PlayerPrefs. EmblemFix reads that
 * flag at Start and again at the start of EmblemAnimation, which then plays punch and shake scale
 * effects.
 */
using UnityEngine;
using DG.Tweening;

public class LevelButton : MonoBehaviour
{
    public LevelSelect.eLevels m_LevelName;
    public ColorBlender m_LevelBigGraphic;
    public ColorBlender m_Text;
    public ColorBlender m_Emblem;
    public int m_CurrentBadge;
    public bool m_ShowEmblem;
    
    void Start()
    {
        EmblemFix();
    }


    /// <summary>
    /// Changes the button colors
    /// </summary>
    /// <param name="targetOpacity">the new normalized alpha</param>
    /// <param name="time">time to change opcaity (in seconds)</param>
    /// <param name="immediate">set to true to change opacity immediatly</param>
    public void Fadeto(float targetOpacity, float time, bool immediate)
    {
        // With the emblem flag on, the graphic and text go white at the target alpha and the
        // emblem object is hidden. With it off, they go grey and the emblem is shown.
        if (m_ShowEmblem)
        {
            Color targetColor = Color.white;
            targetColor.a = targetOpacity;
            m_Emblem.gameObject.SetActive(false);
            m_LevelBigGraphic.ColorBlend(targetColor, time, immediate);
            m_Text.ColorBlend(targetColor, time, immediate);
        }
        else
        {
            Color targetColor = Color.grey;
            targetColor.a = targetOpacity;
            m_Emblem.gameObject.SetActive(true);
            m_LevelBigGraphic.ColorBlend(targetColor, time, immediate);
            m_Text.ColorBlend(targetColor, time, immediate);
        }
    }

    public void EmblemFix()
    {
        // The key is the level enum's name followed by "_Complete", and a missing key counts as
        // not complete.
        int complete = PlayerPrefs.GetInt(m_LevelName + "_Complete", 0);
        if (complete == 1)
        {
            // Blends the emblem to full opacity over 0.01 s when the saved flag is 1; any other
            // value blends it to 0.
            m_Emblem.ColorBlend(1.0f, 0.01f, false);
        }
        else
        {
            m_Emblem.ColorBlend(0.0f, 0.01f, false);
        }
    }

    public void HideEmblem()
    {
        m_Emblem.ColorBlend(0, 0.01f, false);
        // Sets zero alpha again with immediate set to true, after the timed blend above.
        m_Emblem.ColorBlend(0, 0.01f, true);
    }

    public void EmblemAnimation()
    {
        EmblemFix();
        // A negative punch of 2 on each axis briefly shrinks the emblem and springs it back over
        // 0.5 s.
        iTween.PunchScale(m_Emblem.gameObject, iTween.Hash("x", -2f, "y", -2f, "z", -2f, "time", 0.5f, "islocal", true));
        iTween.ShakeScale(m_LevelBigGraphic.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 0.5f, "islocal", true));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
