/*
 * Runs the workshop screen, where the player drags unlocked spells from a horizontally scrolling
 * row of StoreItem buttons into WorkshopSpellSlot slots. EasyTouch gestures drive it. Clicked
 * records a candidate spell, and a swipe with enough vertical travel turns it into a drag through
 * DecidePick. SelectSlot records the slot under the finger, and touch-up drops the spell there or
 * returns it to the row. The handlers share three fields: m_CurrentSelectedSpell (SPELL_TOTAL
 * means none), m_PickedSpell and m_SelectedSlot (-1 means none). Show restores the saved slot
 * contents from PlayerPrefs, and FixedUpdate eases the row toward the scroll target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CraftingLab : Screens
{
    public delegate void OnClick();
	public delegate void SlotChosen(int slot);
	public delegate void ChangedSpellPick();

	/// <summary>
	/// Singleton: Awake fills it only while it is empty, and OnDestroy clears it.
	/// </summary>
	public static CraftingLab Instance = null;
	public static event OnClick OnSlotButtonClicked		= null;
	public static event SlotChosen OnSlotChosen			= null;
	public static event ChangedSpellPick OnChangedSpellPick = null;

    public Transform m_SpellSlotParent;
	public StoreItem[] m_SpellButtons;

    /// <summary>
    /// FixedUpdate lerps m_CurrentPosition toward m_TargetPosition. Swipes and CenterSpell change
    /// only the x of the target; y stays at -110.
    /// </summary>
    private Vector3 m_CurrentPosition = new Vector3(0, -110f, 0f);
    private Vector3 m_TargetPosition = new Vector3(0, -110f, 0f);

	public SpellManager.eSpells m_CurrentSelectedSpell = SpellManager.eSpells.SPELL_TOTAL;
    /// <summary>
    /// True from DecidePick until touch-up. While it is set, swipes move the red glow instead of
    /// scrolling, and SelectSlot accepts slots.
    /// </summary>
    private bool m_PickedSpell;

    public RectTransform m_PickedRedGlow;
    private Vector2 m_RedGlowAnchoredPosition = new Vector2();
	
    public WorkshopSpellSlot[] m_Slots;
    /// <summary>
    /// Index into m_Slots; -1 means no drop target.
    /// </summary>
    public int m_SelectedSlot = 0;
    
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

	private Image[] m_ChildImages;
	public Image m_TitleText;

	/// <summary>
	/// Blocks only the row scrolling; picking a spell still works while it is set.
	/// </summary>
	public bool m_DisableScroll = false;
	public Button m_CloseButton;
	
	/// <summary>
	/// Static, so it outlives this screen instance; Show passes it to every item's
	/// InitWorkShopItem.
	/// </summary>
	public static bool m_UnlockAllSpells = false;
	public Toggle m_DebugUnlockAllSpellsToggle;

	public void DisableScroll(){
		m_DisableScroll = true;
		m_CloseButton.interactable = false;
	}
	public void EnableScroll(){
		m_DisableScroll = false;
		m_CloseButton.interactable = true;
	}

	/// <summary>
	/// Calls Show again so every item is re-initialised with the new toggle value.
	/// </summary>
	public void Debug_UnlockAllSpells(){
		m_UnlockAllSpells = m_DebugUnlockAllSpellsToggle.isOn;

		this.Show();
	}

    void OnDestroy()
    {
		Instance = null;
    }
	
    /// <summary>
    /// Subscriptions are paired with the removals in OnDisable, so a hidden screen gets no
    /// gestures.
    /// </summary>
    void OnEnable()
    {
	    EasyTouch.On_TouchDown += HandleOn_TouchDown;
	    EasyTouch.On_TouchUp += HandleOn_TouchUp;
	    EasyTouch.On_Swipe += HandleOn_Swipe; 

		MainMenuController.OnKaakaMuttai += HandleOnKaakaMuttai;
    }

    void OnDisable()
    {
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
		EasyTouch.On_Swipe -= HandleOn_Swipe; 

		MainMenuController.OnKaakaMuttai -= HandleOnKaakaMuttai;
    }

	void HandleOnTutorialComplete ()
	{
	}

	void HandleOnTutorialStart ()
	{
	}
    
    void HandleOnKaakaMuttai ()
    {
        InitCraftingLab();
    }

    /// <summary>
    /// A slot is recorded only while a spell is being dragged.
    /// </summary>
    public void SelectSlot(int slot)
    {
        if (!m_PickedSpell)
            return;

        m_SelectedSlot = slot;
    }

    /// <summary>
    /// Ends a drag. The spell goes into the chosen slot only if that slot is free; an occupied slot
    /// or no slot at all unpicks the item back into the row. Both selections are then reset.
    /// </summary>
    private void HandleOn_TouchUp(Gesture gesture)
    {
    	if (m_CurrentSelectedSpell == SpellManager.eSpells.SPELL_TOTAL)
    		return;

		m_PickedSpell = false;
		m_PickedRedGlow.gameObject.SetActive(false);

		for (int i = 0; i < m_Slots.Length; i++)
			m_Slots[i].StopBlink();

		StoreItem item = GetStoreItem(m_CurrentSelectedSpell);

		if (m_SelectedSlot != -1)
		{
			WorkshopSpellSlot currSlot = m_Slots[m_SelectedSlot];

			if (!currSlot.isFree())
			{
				item.UnPick();
			}
			else
			{
				// The first drop made during a running tutorial closes the tutorial prompt.
				if (GUIController.Instance != null && Game.Instance.m_Tutorial != null && Game.Instance.m_Tutorial.m_TutorialRunning)
					GUIController.Instance.HideTutorial();

				currSlot.Pick(item.m_SpellIcon, m_CurrentSelectedSpell);
			}
		}
		else
		{
			item.UnPick();
		}

		m_SelectedSlot = -1;

        m_CurrentSelectedSpell = SpellManager.eSpells.SPELL_TOTAL;
   }

    private void HandleOn_TouchDown(Gesture gesture)
    {           
    }

    /// <summary>
    /// When nothing is dragged, the horizontal swipe scrolls the row: a swipeVector.x of 12 moves
    /// the target x by 120. A vertical travel over 10 px with a candidate spell starts a drag.
    /// Otherwise the candidate is cleared, so a plain scroll never picks it later.
    /// </summary>
    private void HandleOn_Swipe(Gesture gesture)
    {
        if (!m_PickedSpell)
        {

            if (!m_DisableScroll)
            {
                float targetX = gesture.swipeVector.x * 10f;
                targetX += m_TargetPosition.x;

                m_TargetPosition.x = targetX;
                m_TargetPosition.y = -110f;
            }
	        
	        // Absolute vertical distance of the gesture in screen pixels.
	        float swipeDistance = gesture.startPosition.y - gesture.position.y;
	        swipeDistance = swipeDistance > 0 ? swipeDistance : -swipeDistance;

	        if (swipeDistance > 10f && m_CurrentSelectedSpell != SpellManager.eSpells.SPELL_TOTAL)
	        {
	        	DecidePick();
	        }
	        else
	        {
	        	m_CurrentSelectedSpell = SpellManager.eSpells.SPELL_TOTAL;
	       	}
        }
        else
        {
     		// The glow follows the finger. The screen pixel position is turned into an offset from
     		// the screen centre: a touch at (900, 500) on a 1920×1080 screen gives (-60, -40).
     		m_PickedRedGlow.gameObject.SetActive(true);

		    m_RedGlowAnchoredPosition.x = gesture.position.x - (Screen.width * 0.5f);
		    m_RedGlowAnchoredPosition.y = gesture.position.y - (Screen.height * 0.5f);

		    m_PickedRedGlow.anchoredPosition = m_RedGlowAnchoredPosition;
        }
    }
    public void InitCraftingLab()
    {

    }

    public void RefreshUnlockedItems()
    {  

    }

    public void EntryAnimation()
    {

 	}
    public void ExitAnimation()
    {

 	}
 	
 	/// <summary>
 	/// Reads keys SLOT_0 to SLOT_2; -1 or a missing key leaves that slot empty. It borrows the
 	/// selection fields to place each saved spell, then resets them to none.
 	/// </summary>
 	private void LoadSlots()
 	{
 		for(int i = 0; i < 3; i++)
 		{
 			int slot = PlayerPrefs.GetInt("SLOT_" + i, -1);
 			if(slot == -1) continue;

			m_CurrentSelectedSpell = (SpellManager.eSpells)slot;

			// Select
			m_SelectedSlot = i;

			StoreItem item = GetStoreItem(m_CurrentSelectedSpell);
			item.Pick();

			m_Slots[m_SelectedSlot].Pick(item.m_SpellIcon, m_CurrentSelectedSpell);
 		}

 		m_SelectedSlot = -1;
        m_CurrentSelectedSpell = SpellManager.eSpells.SPELL_TOTAL;
 	}

 	public void ShowTutorial()
 	{
 		if(GUIController.Instance != null)
			GUIController.Instance.TutorialCheck(Tutorial.eTutorial.DRAG_DROP_SPELL);
 	}

 	/// <summary>
 	/// Centres the row on the spell, plays its unlock animation and stores
 	/// "&lt;spell&gt;_WORKSHOP_UNLOCKED" = 1. The WORKSHOP_TUTORIAL key makes the drag tutorial
 	/// appear only the first time any spell is unlocked.
 	/// </summary>
 	public void UnlockSequence(SpellManager.eSpells spellType)
 	{
        { print("Unlock Sequence " + spellType); }
        
        CenterSpell(spellType);
        UnlockAnimation(spellType);
         
        PlayerPrefs.SetInt(spellType.ToString() + "_WORKSHOP_UNLOCKED", 1);
        PlayerPrefs.Save();

 		// Tutorial
 		if(!PlayerPrefs.HasKey("WORKSHOP_TUTORIAL"))
 		{
 			// Set Tutorial
 			PlayerPrefs.SetInt("WORKSHOP_TUTORIAL", 1);
 			PlayerPrefs.Save();

 			ShowTutorial();
 		}
 	}
 	
 	public void UnlockAnimation(SpellManager.eSpells spellType)
 	{
		 StoreItem storeItem = GetStoreItem(spellType);
		 storeItem.UnlockAnimation();
 	}
 	
 	/// <summary>
 	/// Negating the item's local x brings the item to the parent's origin: an item at x = 300 gives
 	/// a target of -300.
 	/// </summary>
 	public void CenterSpell(SpellManager.eSpells spellType)
 	{
		StoreItem storeItem = GetStoreItem(spellType);
		float targetX = storeItem.transform.localPosition.x;
		
        m_TargetPosition.x = -targetX;
        m_TargetPosition.y = -110f;
 	}

	/// <summary>
	/// Turns off Controller input, fades the title and every child image from alpha 0 to 1 over 2 s
	/// with a bounce ease, re-initialises all items, and loads the saved slots last.
	/// </summary>
	public override void Show()
	{
		if(Controller.Instance != null)
			Controller.Instance.m_InputEnabled = false;

		base.Show();

		// Kills any running fade, such as one from Hide, before the new one starts.
		m_TitleText.DOKill();
		Color currColor = m_TitleText.color;
		currColor.a = 0;
		m_TitleText.color = currColor;

		m_TitleText.DOFade(1, 2f).SetEase<Tweener>(Ease.OutBounce);

		// The child images, inactive ones included, are cached on first use.
		if(m_ChildImages == null)
			m_ChildImages = GetComponentsInChildren<Image>(true);
		int imagesLength = m_ChildImages.Length;
		for(int i=0; i<imagesLength; i++)
		{
			currColor = m_ChildImages[i].color;
			currColor.a = 0;
			m_ChildImages[i].color = currColor;

			m_ChildImages[i].DOFade(1, 2f).SetEase<Tweener>(Ease.OutBounce);
		}

		int itemsLength = m_SpellButtons.Length;
		for(int i=0; i<itemsLength; i++)
		{
            m_SpellButtons[i].InitWorkShopItem(m_UnlockAllSpells);
		}	

		LoadSlots();
	}

	/// <summary>
	/// Fades everything out over 0.5 s. The WORK_SHOP screen is unloaded only when a Game instance
	/// exists; ClickedCancel handles the case with no Game.
	/// </summary>
	public override void Hide()
	{
		base.Hide();

		m_TitleText.DOKill();
		m_TitleText.DOFade(0, 0.5f).SetEase<Tweener>(Ease.InQuad);

		if(m_ChildImages == null)
			m_ChildImages = GetComponentsInChildren<Image>(true);

		if(m_ChildImages != null)
		{
			int imagesLength = m_ChildImages.Length;
			for(int i=0; i<imagesLength; i++)
			{
				m_ChildImages[i].DOKill();
				m_ChildImages[i].DOFade(0, 0.5f).SetEase<Tweener>(Ease.InQuad);
			}
		}

        if (Game.Instance != null)
            ScreenTransitionController.Instance.UnloadScreen(ScreenTransitionController.eScreen.WORK_SHOP);
	}
	
	/* Button Actions */
	

	public void ClickedCancel()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);

        if (Game.Instance == null)
        	ScreenTransitionController.Instance.ShowPreviousScreen();

		if(OnChangedSpellPick != null)
			OnChangedSpellPick();
	}
	
	public void ClosedSpell(SpellManager.eSpells spellType)
	{
		StoreItem storeItem = GetStoreItem(spellType);
		storeItem.UnPick();
	}
	
	/// <summary>
	/// Ignored while another candidate is pending or the spell is locked. Only the candidate is
	/// recorded here; the pick happens on a swipe.
	/// </summary>
	public void Clicked(SpellManager.eSpells spellType)
	{
		if(m_CurrentSelectedSpell != SpellManager.eSpells.SPELL_TOTAL)
			return;

		StoreItem storeItem = GetStoreItem(spellType);
		if(!storeItem.m_Unlocked)
			return;	

		m_CurrentSelectedSpell = spellType;
	}		

	/// <summary>
	/// An item that is already picked can't be dragged again. The slot is reset so a drop needs a
	/// fresh SelectSlot. The icon is re-parented under the glow so it travels with the finger. Only
	/// free slots blink, and touch-up stops them.
	/// </summary>
	private void DecidePick()
	{
		StoreItem storeItem = GetStoreItem(m_CurrentSelectedSpell);
		if(storeItem.isPicked)
			return;

		storeItem.Pick();
		
		m_SelectedSlot = -1;
		
		m_PickedRedGlow.transform.position = storeItem.transform.position;
		storeItem.m_SpellIcon.SetParent(m_PickedRedGlow.transform);
		m_PickedRedGlow.gameObject.SetActive(true);
		
		m_PickedSpell = true;
		
		// blink the slots that are free
		for(int i=0; i<m_Slots.Length; i++)
		{
			if(m_Slots[i].isFree())
				m_Slots[i].Blink();
		}
	}
	
	/// <summary>
	/// Linear search that returns the first button with a matching spell type, or null when there
	/// is none.
	/// </summary>
	private StoreItem GetStoreItem(SpellManager.eSpells spellType)
	{
		for(int i=m_SpellButtons.Length, j=0; j<i; j++)
        {
			if(m_SpellButtons[j].m_SpellType == spellType)
				return m_SpellButtons[j];
        }

		return null;
	}
	
	void FixedUpdate()
	{
		// Moves 5% of the remaining gap each fixed step: a gap of 100 becomes 95, then 90.25, so
		// the row eases in and never quite lands exactly.
		m_CurrentPosition = Vector3.Lerp(m_CurrentPosition, m_TargetPosition, 0.05f);
		m_SpellSlotParent.transform.localPosition = m_CurrentPosition;
	}
}
