using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game button for one loaded spell slot; SpellManager fills m_Spell and the icon in m_Base.
/// Tapping it casts the spell, and it stays greyed while that spell runs.
/// </summary>
public class SpellButton : MonoBehaviour
{
    public SpellManager.eSpells m_Spell = SpellManager.eSpells.SPELL_TOTAL;
    public Image m_Base;

    bool m_Inited = false;

    public bool isInited()
    {
        return m_Inited;
    }

    public void InitSpellButton()
    {
        m_Inited = true;
        m_Base.color = Color.white;
    }

    /// <summary>
    /// Button action. SpellManager ignores a spell that is already running.
    /// </summary>
    public void Clicked()
    {
        SpellManager.Instance.AddSpell(m_Spell);
    }

    void Update()
    {
        if (!m_Inited || SpellManager.Instance == null)
            return;

        m_Base.color = SpellManager.Instance.isSpellOn(m_Spell) ? Color.gray : Color.white;
    }
}
