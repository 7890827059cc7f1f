using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One loadout slot in the workshop (the lab's m_Slots, slot i saved as "SLOT_i"). It holds the
/// icon of the spell dropped in it until the player takes the spell out.
/// </summary>
public class WorkshopSpellSlot : MonoBehaviour
{
    public Image m_Highlight;

    public SpellManager.eSpells m_Spell = SpellManager.eSpells.SPELL_TOTAL;

    Transform m_Icon;

    int SlotIndex()
    {
        return System.Array.IndexOf(CraftingLab.Instance.m_Slots, this);
    }

    public bool isFree()
    {
        return m_Icon == null;
    }

    /// <summary>
    /// Takes the dragged icon into the slot and saves the spell, which SpellManager loads in game.
    /// </summary>
    public void Pick(Transform icon, SpellManager.eSpells spell)
    {
        m_Icon = icon;
        m_Spell = spell;

        m_Icon.DOKill();
        m_Icon.SetParent(transform);
        m_Icon.localScale = Vector3.one;
        m_Icon.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBack);

        PlayerPrefs.SetInt("SLOT_" + SlotIndex(), (int)spell);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Button action: a filled slot gives its spell back to the list and is saved empty (-1).
    /// </summary>
    public void Clicked()
    {
        if (isFree())
            return;

        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);

        SpellManager.eSpells spell = m_Spell;
        m_Icon = null;
        m_Spell = SpellManager.eSpells.SPELL_TOTAL;

        PlayerPrefs.SetInt("SLOT_" + SlotIndex(), -1);
        PlayerPrefs.Save();

        CraftingLab.Instance.ClosedSpell(spell);
    }

    /// <summary>
    /// Pulses the highlight to mark the slot as a drop target while a spell is dragged.
    /// </summary>
    public void Blink()
    {
        m_Highlight.DOKill();
        Color color = m_Highlight.color;
        color.a = 0f;
        m_Highlight.color = color;
        m_Highlight.DOFade(1f, 0.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopBlink()
    {
        m_Highlight.DOKill();
        Color color = m_Highlight.color;
        color.a = 0f;
        m_Highlight.color = color;
    }
}
