/*
 * A singleton that owns the spell buttons and the list of active spells. PreloadSpells reads saved
 * slots from PlayerPrefs, sets up a button for each filled slot, and caches that spell's prefab in
 * the matching SpriteCollection entry. AddSpell instantiates the cached prefab onto the player
 * vehicle and raises OnSpellAdd. SpellOff removes the type from m_SpellsNow when a spell packs up.
 * Because m_SpellsNow holds each type at most once, a second copy cannot start while one runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellManager : MonoBehaviour {
	public bool m_ShowTutorial;
	public SpriteCollection[] m_SpriteCollection;
	public GameObject	m_SpellButtonsParent;
	public SpellButton[] m_SpellButtons;
	public List<eSpells> m_SpellsNow = new List<eSpells>();

	/// <summary>
	/// Index of the first slot that holds a saved spell, or -1 until PreloadSpells finds one.
	/// </summary>
	public int m_LoadedSlot = -1;

	public static SpellManager Instance = null;

	public delegate void SpellAdd(eSpells spell);

	public static event SpellAdd OnSpellAdd;
	
	/// <summary>
	/// Indexes the array by enum value, so the entries must be ordered like eSpells.
	/// </summary>
	public Sprite GetSprite(eSpells spellType) {
		return m_SpriteCollection [(int)spellType].m_Sprite;
	}

	private void HandleOnRechargeComplete (eSpells spell) {}

	public SpellButton GetFirstOccupiedSpellButton()
	{
		for(int i=0;i<m_SpellButtons.Length;i++)
		{
			if(m_SpellButtons[i].isInited())
				return m_SpellButtons[i];
		}
		return null;
	}

	/// <summary>
	/// Counts spells whose key, the enum name plus "_UNLOCKED", holds 1. SPELL_TOTAL only bounds
	/// the loop.
	/// </summary>
	public int GetNumUnlocked(){
		int unlocked = 0;
		for (int i=0; i < (int)eSpells.SPELL_TOTAL; i++) {
			eSpells spell = (eSpells)i;
			if (PlayerPrefs.GetInt (spell.ToString()+"_UNLOCKED", 0) == 1) {
				unlocked++;
			}
		}
		return unlocked;
	}

	void ResumeGame(){
		Game.Instance.FadeToWhite ();
		Game.Instance.ResumeCountDown ();
	}

	public void HideSpellButtons()
	{
		m_SpellButtonsParent.gameObject.SetActive(false);
	}

	public void ShowSpellButtons()
	{
		m_SpellButtonsParent.gameObject.SetActive(true);
	}

	void Awake(){
		// Only the first instance registers itself, and OnDestroy clears Instance.
		if (Instance == null) {
			Instance = this;
		}
	}

	void OnDestroy() 
	{
		Instance = null;
	}

	public enum eSpells
	{
		SPELL_WAVE =0,
		SPELL_CHAKRA,
		SPELL_SHIELD,
		SPELL_TRIPLE_FIRE,
		SPELL_COMPANION,
		SPELL_DIAMOND_GUN,
		SPELL_SUCKER_GUN,
		SPELL_MAGNET,
		SPELL_DESPICABLE,
		SPELL_TECHIES,
		SPELL_CHAIN_GUN,
		SPELL_RADAR,
		SPELL_SLOW_MOTION,
		SPELL_HEALTH_MACHINE,
		SPELL_TOTAL
	};

	public void RemoveAllSpellsNow(){
		m_SpellsNow.Clear ();
	}
	
	public void RefreshSpellButtons()
	{
		int numSpellButtons = m_SpellButtons.Length;
		for(int i = 0;i < numSpellButtons;i++)
		{
			m_SpellButtons[i].InitSpellButton();
		}			
	}
		
	public void PreloadSpells()
	{
		int numSpellButtons = m_SpellButtons.Length;
		for(int i = 0;i < numSpellButtons;i++)
		{
			m_SpellButtons[i].gameObject.SetActive(false);
			m_SpellButtons[i].m_Base.gameObject.SetActive(false);
			
			// Key "SLOT_" plus the index holds an eSpells value, and -1 marks an empty slot. Every
			// button is hidden first, so empty slots stay hidden.
			int data = PlayerPrefs.GetInt("SLOT_"+i, -1);
			
			if(data == -1)
				continue;

			if(m_LoadedSlot == -1){
				m_LoadedSlot = i;
			}

			// The tutorial flag is raised only if at least one slot is filled and the tutorial key
			// has never been saved.
			if(!PlayerPrefs.HasKey("SPELL_USE_TUTORIAL_SHOWN")){
				m_ShowTutorial = true;
			}

			eSpells spell = (eSpells)data;
			int numSpriteCollection = m_SpriteCollection.Length;
			for(int j = 0;j < numSpriteCollection;j++)
			{
				if(m_SpriteCollection[j].m_SpellType == spell)
				{
					m_SpellButtons[i].gameObject.SetActive(true);
					m_SpellButtons[i].InitSpellButton();
					m_SpellButtons[i].m_Spell = spell;
					m_SpellButtons[i].m_Base.gameObject.SetActive(true);			
					m_SpellButtons[i].m_Base.sprite = m_SpriteCollection[j].m_Sprite;
					m_SpriteCollection[j].m_SpellPrefab = GetSpell(spell);
					break;
				}
			}
		}
	}

	public Spells GetSpell(eSpells spellType)
	{
		float spellDuration = 5.0f;
		if (Config.Instance != null) {
			spellDuration = Config.Instance.GetFloatValue (spellType.ToString(), "duration");
		}
		string spellName = spellType.ToString ();
		// Removing the first 6 characters drops "SPELL_", and underscores become spaces, so
		// SPELL_DIAMOND_GUN loads "Spells/DIAMOND GUN". Without Config the duration is 5 s, and it
		// is written onto the loaded prefab itself.
		spellName = spellName.Remove (0, 6);
		spellName = spellName.Replace ("_", " ");
		Spells prefab = (Spells)Resources.Load ("Spells/"+spellName, typeof(Spells));
		prefab.m_TargetDuration = spellDuration;
		return prefab;
	}
	public Spells FindSpell(eSpells spellType)
	{
		int count = m_SpriteCollection.Length;
		for(int i = 0;i < count;i++)
		{
			if(m_SpriteCollection[i].m_SpellType == spellType)
			{
				return m_SpriteCollection[i].m_SpellPrefab;
			}
		}
		return null;
	}
	[System.Serializable]
	public class SpriteCollection
	{
		public Sprite	m_Sprite;
		public Spells	m_SpellPrefab;
		public eSpells	m_SpellType = eSpells.SPELL_CHAKRA;
	}
	
	public void SpellOff(eSpells spellType)
	{
		m_SpellsNow.Remove (spellType);
	}

	public bool isSpellOn(eSpells spellType)
	{
		return m_SpellsNow.Contains(spellType);
	}
	
	public void AddSpell(eSpells spellType)
	{
		print ("Adding Spell " + spellType + " " + m_SpellsNow.Contains(spellType));
		// A type already running is ignored, before the tutorial is hidden or anything is
		// instantiated.
		if(m_SpellsNow.Contains(spellType))
			return;
		GUIController.Instance.HideTutorial ();
		m_ShowTutorial = false;
		m_SpellsNow.Add (spellType);
		// The prefab comes from PreloadSpells' cache. It is parented under the vehicle's
		// m_AutoTop, and Assemble then places it at its fixed local pose.
		Spells spell = Instantiate(FindSpell(spellType));

		if(spell != null)
		{
			spell.transform.parent = Game.Instance.m_PlayerVehicle.m_AutoTop.transform;
			spell.gameObject.SetActive(true);
			spell.Assemble ();
			
			if (OnSpellAdd != null)
				OnSpellAdd (spellType);
			
		}

	}
}
