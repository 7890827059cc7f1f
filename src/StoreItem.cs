using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One spell in the workshop list. Its icon is the token the player drags into a slot: it leaves
/// the item while picked and comes back on UnPick.
/// </summary>
public class StoreItem : MonoBehaviour
{
    public SpellManager.eSpells m_SpellType = SpellManager.eSpells.SPELL_CHAKRA;
    public Transform m_SpellIcon;
    public GameObject m_Lock;
    public bool m_Unlocked = false;

    bool m_Picked = false;
    Transform m_IconParent;
    Vector3 m_IconLocalPosition;

    public bool isPicked
    {
        get { return m_Picked; }
    }

    void Awake()
    {
        m_IconParent = m_SpellIcon.parent;
        m_IconLocalPosition = m_SpellIcon.localPosition;
    }

    /// <summary>
    /// Unlocked once a level has granted the spell ("<SPELL>_UNLOCKED"). A spell granted since the
    /// last visit still shows locked and runs the lab's unlock sequence, which records it as
    /// seen ("<SPELL>_WORKSHOP_UNLOCKED").
    /// </summary>
    public void InitWorkShopItem(bool unlockAll)
    {
        ReturnIcon();
        m_Picked = false;

        string spell = m_SpellType.ToString();
        m_Unlocked = unlockAll || PlayerPrefs.GetInt(spell + "_UNLOCKED", 0) == 1;
        bool seen = unlockAll || PlayerPrefs.GetInt(spell + "_WORKSHOP_UNLOCKED", 0) == 1;

        m_Lock.transform.DOKill();
        m_Lock.transform.localScale = Vector3.one;
        m_Lock.SetActive(!m_Unlocked || !seen);
        m_SpellIcon.gameObject.SetActive(m_Unlocked && seen);

        if (m_Unlocked && !seen)
            CraftingLab.Instance.UnlockSequence(m_SpellType);
    }

    /// <summary>
    /// Button action (touch down): offers this spell to the lab for dragging, unless it sits in a
    /// slot.
    /// </summary>
    public void Clicked()
    {
        if (!m_Picked)
            CraftingLab.Instance.Clicked(m_SpellType);
    }

    public void Pick()
    {
        m_Picked = true;
    }

    public void UnPick()
    {
        m_Picked = false;
        ReturnIcon();
    }

    /// <summary>
    /// The lock shrinks away and the icon bounces in.
    /// </summary>
    public void UnlockAnimation()
    {
        m_Unlocked = true;

        m_Lock.transform.DOKill();
        m_Lock.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(HideLock);

        m_SpellIcon.gameObject.SetActive(true);
        m_SpellIcon.DOKill();
        m_SpellIcon.localScale = Vector3.zero;
        m_SpellIcon.DOScale(1f, 0.8f).SetEase(Ease.OutBounce).SetDelay(0.5f);
    }

    void HideLock()
    {
        m_Lock.SetActive(false);
    }

    void ReturnIcon()
    {
        m_SpellIcon.DOKill();
        m_SpellIcon.SetParent(m_IconParent);
        m_SpellIcon.localPosition = m_IconLocalPosition;
        m_SpellIcon.localScale = Vector3.one;
    }
}
