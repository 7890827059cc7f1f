/*
 * Drives the level-complete screen: Show reads the finished world and stage from Game.Instance,
 * fades in every child image and the captured screenshot, grants the stage's bonus lives once,
 * saves the unlock for any spell tied to the stage and puts the red glow on the stage's icon. Hide
 * fades everything out and asks ScreenTransitionController to unload the screen. Progress lives in
 * PlayerPrefs, keyed by lowercased world-and-stage strings for bonus lives and by enum names for
 * unlocks. NextLevel, ReloadLevel and HomeClicked route the player onward.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
public class LevelCompletionScreen : Screens 
{
	/// <summary>
	/// Singleton reference, claimed in Awake only by the first instance and cleared in OnDestroy.
	/// </summary>
	public static LevelCompletionScreen Instance = null;
	public Image m_BossIcon;
	public GameObject m_RedGlow;
	public LanguageChanger[] m_LevelText;
	public Sprite[] m_BossIconSprites;
	public Image[] m_LevelIndexImages;
	public Image m_ScreenShot;
	public LevelSelect.eLevels m_CurrentLevel = LevelSelect.eLevels.LEVEL_TOWN;
	public int m_CurrentLevelIndex = 0;
	/// <summary>
	/// All Image components under this screen, inactive ones included, gathered on the first Show
	/// or Hide and reused for every later fade.
	/// </summary>
	Image[] m_ChildImages;
	public LivesWidget m_LivesWidget;
	/// <summary>
	/// Scratch vector for re-centring the home button when the Next button is hidden.
	/// </summary>
	Vector3 m_HomeButtonLocalPosition = new Vector3();
	Vector2 m_ScreenShotPivot = new Vector2(0.5f, 0.5f);
	public Image m_LivesAddedText;
	public GameObject m_NextButton;
	public GameObject m_HomeButton;
	public GameObject m_WinningAuto;
	public Image[] m_DottedRings;

	/// <summary>
	/// Maps a world and stage to a flat stage number, eight stages per world: a world value of 2
	/// with stage 3 gives 8 * 1 + 3 = 11, read as config key "index_11". A config value of -1 means
	/// no spell; otherwise the spell is reported only the first time, since its _UNLOCKED flag is
	/// saved at once. SPELL_TOTAL is the no-new-unlock result.
	/// </summary>
	public SpellManager.eSpells CheckNewUnlocks(LevelSelect.eLevels level, int levelIndex)
	{
		int level_number = 8 * ((int)level - 1) + levelIndex;
		int spell = Config.Instance.GetIntValue ("unlocks", "index_" + level_number);
		if (spell != -1)
		{// If we have a spell for this level check if its unlocked already
			SpellManager.eSpells eSpell = (SpellManager.eSpells)spell;
			if (PlayerPrefs.GetInt (eSpell.ToString () + "_UNLOCKED", 0) == 0) 
			{// New spell unlocked
				PlayerPrefs.SetInt (eSpell.ToString () + "_UNLOCKED", 1);
				PlayerPrefs.Save();
				return eSpell;
			}
		}
		return SpellManager.eSpells.SPELL_TOTAL;
	}

	/// <summary>
	/// Clears the singleton and stops tweens still running on the cached images so none outlive the
	/// screen.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
		if (m_ChildImages != null) {
			for (int i = 0; i < m_ChildImages.Length; i++) {
				m_ChildImages [i].DOKill ();
			}
		}
	}

	/// <summary>
	/// Endless chase light: each pass dims all rings to 20% alpha, then lights each ring in turn,
	/// fading it to full over 0.2 s and back after a 0.2 s delay, moving on every 0.2 s. With four
	/// rings a pass lasts 0.8 s.
	/// </summary>
	IEnumerator DottedRingsAnimate()
	{
		while(true)
		{
			Color halfWhite = Color.white;
			halfWhite.a = 0.2f;
			int dottedRingsLength = m_DottedRings.Length;
			for (int i = 0; i < dottedRingsLength; ++i) {
				m_DottedRings [i].DOKill ();
				m_DottedRings [i].color = halfWhite;
			}
			for (int i = 0; i < dottedRingsLength; ++i) {
				m_DottedRings [i].DOKill ();
				m_DottedRings [i].color = halfWhite;
				m_DottedRings [i].DOFade (1f, .2f).SetEase (Ease.Linear);
				m_DottedRings [i].DOFade (.2f, .2f).SetEase(Ease.Linear).SetDelay (0.2f);
				yield return new WaitForSeconds (0.2f);
			}
		}
	}

	public override void Show()
	{
		base.Show ();
		StopCoroutine ("DottedRingsAnimate");
		// Switching the auto object off and on again re-runs its OnEnable, replaying its entry
		// behaviour on every Show.
		m_WinningAuto.gameObject.SetActive (false);
		m_LivesWidget.gameObject.SetActive (false);
		m_WinningAuto.gameObject.SetActive (true);
		// The coroutine is started by name so StopCoroutine with the same string can stop it;
		// stopping first keeps a second Show from running two chases at once.
		StopCoroutine ("DottedRingsAnimate");
		StartCoroutine ("DottedRingsAnimate");

		m_CurrentLevel = Game.Instance.m_Level;
		m_CurrentLevelIndex = Game.Instance.m_CurrentLevelIndex;

		string levelToken = "town";

		switch (m_CurrentLevel)
		{
		case LevelSelect.eLevels.LEVEL_TOWN:
			levelToken = "town";
			break;
		case LevelSelect.eLevels.LEVEL_OCEAN:
			levelToken = "ocean";
			break;
		case LevelSelect.eLevels.LEVEL_FOREST:
			levelToken = "forest";
			break;
		case LevelSelect.eLevels.LEVEL_CITY:
			levelToken = "city";
			break;
		case LevelSelect.eLevels.LEVEL_SKY:
			levelToken = "sky";
			break;
		}

		// The last stage of the sky world has no next stage, so Next is hidden and Home moves to x
		// = 0, keeping its own y and z.
		if (levelToken == "sky" && m_CurrentLevelIndex == 7)
		{
			m_NextButton.SetActive (false);
			m_HomeButtonLocalPosition.x = 0;
			m_HomeButtonLocalPosition.y = m_HomeButton.transform.localPosition.y;
			m_HomeButtonLocalPosition.z = m_HomeButton.transform.localPosition.z;
			m_HomeButton.transform.localPosition = m_HomeButtonLocalPosition;
		}

		m_LivesWidget.Show ();

		LanguageChanger langAds = m_LivesAddedText.GetComponent<LanguageChanger> ();
		langAds.OnEnable ();

		m_LivesAddedText.DOKill ();
		m_LivesAddedText.rectTransform.DOKill ();


		if (m_ChildImages == null)
		{
			m_ChildImages = GetComponentsInChildren<Image> (true);
		}

		// Each image starts transparent and fades to white over one second, each start delayed
		// 0.05 s more than the one before: the tenth image begins at 0.45 s.
		float seqTime = 0f;
		if (m_ChildImages != null) {
			for (int i = 0; i < m_ChildImages.Length; i++) {
				Color tempColor = Color.white;
				tempColor.a = 0;
				m_ChildImages [i].color = tempColor;
				m_ChildImages [i].DOKill ();
				m_ChildImages [i].DOColor (Color.white, 1).SetEase (Ease.InOutQuad).SetDelay (seqTime);
				seqTime += 0.05f;
			}
		}

		Color color = Color.white;
		color.a = 0;

		if(Game.Instance.m_ScreenShotTexture != null)
		{
			m_ScreenShot.DOKill ();
			// Crops a square using the texture height for both sides with a 30-pixel margin: a
			// 720-pixel-high texture gives a 660 by 660 region from (30, 30). It then fades in
			// over three seconds after a two-second delay.
			m_ScreenShot.sprite = Sprite.Create (Game.Instance.m_ScreenShotTexture, new Rect(30, 30, 
				Game.Instance.m_ScreenShotTexture.height - 60, Game.Instance.m_ScreenShotTexture.height - 60), m_ScreenShotPivot);
			m_ScreenShot.color = color;
			m_ScreenShot.DOFade (1f, 3f).SetDelay(2f);
		}

		CheckNewUnlocks (m_CurrentLevel, m_CurrentLevelIndex);

		// Builds the per-stage key: LEVEL_OCEAN with stage 2 becomes "level_ocean_2", used both as
		// the config section for bonus lives and as the prefix of the once-only flag.
		string levelHash = m_CurrentLevel.ToString ();
		levelHash = levelHash + "_" + m_CurrentLevelIndex;
		levelHash = levelHash.ToLower ();
		bool livesNotYetAdded = PlayerPrefs.GetInt (levelHash + "_Lives_Added", 0) == 0;
		// Bonus lives are granted only on a stage's first completion; the banner fades in, drifts
		// up 15 units over 1.5 s and fades out, and the widget is refreshed after the lives are
		// added.
		if(livesNotYetAdded)
		{
			m_LivesAddedText.DOFade(1f, 0.5f);
			m_LivesAddedText.rectTransform.DOBlendableLocalMoveBy(new Vector3(0, 15, 0), 1.5f).SetEase (Ease.InOutQuad);
			m_LivesAddedText.DOFade (0f, 0.5f).SetDelay (1.5f);

			int bonusLives = Config.Instance.GetIntValue (levelHash, "lives");
			LivesManager.AddLives (bonusLives);
			m_LivesWidget.SetLives ();
			PlayerPrefs.SetInt (levelHash + "_Lives_Added", 1);
			PlayerPrefs.Save ();
		}
		else
		{
			m_LivesAddedText.DOKill ();
			m_LivesAddedText.color = new Color(1, 1, 1, 0);
		}

		// Only the current world's title stays active; (int)m_Level - 1 is its slot in the
		// five-entry title array, and OnEnable is called directly to refresh its text.
		for (int i = 0; i < 5; i++) {
			m_LevelText [i].gameObject.SetActive ((int)Game.Instance.m_Level - 1 == i);
		}
		m_LevelText [(int)Game.Instance.m_Level - 1].OnEnable ();

		m_BossIcon.sprite = m_BossIconSprites [(int)m_CurrentLevel - 1];

		// Each of the eight stage icons is white if its unlock flag is set and grey otherwise.
		for (int i = 0; i < 8; i++) {
			if (isLevelUnlocked (m_CurrentLevel, i)) {
				m_LevelIndexImages [i].color = Color.white;
			} else {
				m_LevelIndexImages [i].color = Color.gray;
			}
			if (i == m_CurrentLevelIndex && m_LevelIndexImages [i].transform.parent != m_RedGlow.transform) {
				// The glow is moved under the stage icon to take its position, then made the
				// icon's parent so the icon draws above the glow; once only, as in PauseMenu.
				m_RedGlow.transform.SetParent (m_LevelIndexImages [i].transform);
				m_RedGlow.transform.localPosition = Vector3.zero;
				// SetParent keeps world position by default, so the glow stays centred on the icon
				// after leaving it.
				m_RedGlow.transform.SetParent (m_LevelIndexImages [i].transform.parent);
				m_LevelIndexImages [i].transform.SetParent(m_RedGlow.transform);
			}
		}
	}

	/// <summary>
	/// Reads a flag such as "LEVEL_OCEAN_3_UNLOCKED"; a missing key counts as locked.
	/// </summary>
	public bool isLevelUnlocked(LevelSelect.eLevels level, int levelIndex)
	{
		return PlayerPrefs.GetInt (level.ToString () + "_" + levelIndex + "_UNLOCKED", 0) == 1;
	}

	public void ShareClicked()
	{
		Game.Instance.Share ();
	}
	

	// Use this for initialization
	void Start () 
	{
	}

	public override void Hide()
	{
		base.Hide ();
		m_LivesWidget.Hide ();

		m_LivesAddedText.DOKill ();
		m_LivesAddedText.rectTransform.DOKill ();
		m_LivesAddedText.DOFade (0f, 0.5f);

		m_ScreenShot.DOKill ();
		m_ScreenShot.DOFade (0f, 0.5f);

		if (m_ChildImages == null)
		{
			m_ChildImages = GetComponentsInChildren<Image> (true);
		}

		if(m_ChildImages != null)
		{
			for (int i = 0; i < m_ChildImages.Length; i++) {
				m_ChildImages [i].DOKill ();
				m_ChildImages [i].DOFade (0, 0.5f).SetEase (Ease.InQuad);
			}
		}
		if (Game.Instance != null) 
		{
			ScreenTransitionController.Instance.UnloadScreen (ScreenTransitionController.eScreen.LEVEL_COMPLETE);
		}
	}

	/// <summary>
	/// Appends the spell number after a semicolon, so the list begins with a separator: an empty
	/// list plus spells 3 and 7 becomes ";3;7".
	/// </summary>
	public void AddToUnlockList(SpellManager.eSpells spell)
	{
		string unlockList = PlayerPrefs.GetString ("SPELL_UNLOCK_LIST", string.Empty);
		unlockList = unlockList + ";" + (int)spell;
		PlayerPrefs.SetString ("SPELL_UNLOCK_LIST", unlockList);
		PlayerPrefs.Save ();
	}

	public void HomeClicked()
	{
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		PlayerPrefs.SetInt ("ShowLevelSelect", 1);
		PlayerPrefs.Save ();
		Application.LoadLevel ("Main Menu");
	}

	public void ReloadLevel()
	{
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		// Resets the game's stage index to the completed stage before GUIController reloads it.
		Game.Instance.SetCurrentLevelIndex (m_CurrentLevelIndex);
		GUIController.Instance.LoadLevel ();
	}

	public void ShowSpellUnlockedNotification(StoreItem storeItem)
	{
	}

	public void HideSpellUnlockedNotification()
	{
	}

	void Awake()
	{
		if (Instance == null) Instance = this;
	}

	/// <summary>
	/// Ads run on a countdown kept in PlayerPrefs: at zero with ads enabled an ad plays (except
	/// after the first town stage) and the counter resets to the configured interval, otherwise it
	/// drops by one. With an interval of 3 an ad plays on every fourth completion.
	/// </summary>
	public void NextLevel () 
	{	
		int LevelCompleteAdCounter = PlayerPrefs.GetInt ("LevelCompleteAdCounter", 0);
		bool Ads = PlayerPrefs.GetInt ("DISABLED_ADS", 0) == 0;

		if (LevelCompleteAdCounter == 0 && Ads) 
		{
			if (m_CurrentLevel == LevelSelect.eLevels.LEVEL_TOWN && m_CurrentLevelIndex == 0) {
			} else {
				// Show AD
				Game.Instance.PlayAd ();
			}

			int ad_interval = Config.Instance.GetIntValue ("ads_interval", "interval");

			// Set next run ad counter
			PlayerPrefs.SetInt ("LevelCompleteAdCounter", ad_interval);
			PlayerPrefs.Save ();
		} 
		else 
		{
			PlayerPrefs.SetInt ("LevelCompleteAdCounter", LevelCompleteAdCounter - 1);
			PlayerPrefs.Save ();
		}
		
		// Stages run 0 to 7; passing 7 wraps to stage 0 of the next world, saved as LevelLoad,
		// while finishing the sky world returns to the main menu.
		m_CurrentLevelIndex++;
		if (m_CurrentLevelIndex > 7)
		{
			m_CurrentLevelIndex = 0;
			if (m_CurrentLevel == LevelSelect.eLevels.LEVEL_SKY) 
			{
				Application.LoadLevel ("Main Menu");
				return;
			}
			LevelSelect.eLevels levelLoad = m_CurrentLevel + 1;
			PlayerPrefs.SetInt ("LevelLoad", (int)levelLoad);
			PlayerPrefs.Save ();
		}
		ScreenTransitionController.Instance.InScreen (ScreenTransitionController.eScreen.LEVEL_SELECT);
		LevelSelect.Instance.m_SwipeDisabled = true;
		LevelSelect.Instance.FitLevelButton ();
		Game.Instance.SetCurrentLevelIndex (m_CurrentLevelIndex);
		GUIController.Instance.MenuFGFade (0f, 2f);
	}

	void Update()
	{
		// Escape, which Unity also reports for the Android back button, acts like Home.
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			HomeClicked ();
		}
	}

	void CameraFade()
	{
		// Adds an iTween fade overlay to the camera and fades it to half opacity over one second.
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (0.5f, 1f);
	}

	public void WorkShopClicked ()
	{
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.WORK_SHOP);
	}
}
