/*
 * Drives a pause screen and its confirmation dialog, with every tween set to ignore the time scale
 * so it still plays while the game is paused. Show fades all child images and texts in one after
 * another, picks the label for the current level, tints the level markers by their saved unlock
 * state and chooses the confirm text. Home and Reload record the requested action in m_Home and
 * open the dialog. Yes spends a life or opens the store, and LateYes then loads the main menu or
 * retries.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PauseMenu : Screens {

	public GameObject m_RedGlow;
	public Image[] m_LevelIndexImages;
	public int m_CurrentLevelIndex;
	public LanguageChanger[] m_LevelText;

	/// <summary>
	/// Gathered on the first Show or Hide, including inactive children, and reused after that.
	/// </summary>
	Image[] m_ChildImages;
	Text[] m_ChildTexts;

	public GameObject m_AreYouSure;
	/// <summary>
	/// True when the pending confirmation leads home and false for a retry; LateYes reads it.
	/// </summary>
	bool m_Home;

	public Image m_DesignOutline;
	public Image m_AreYouSureText;
	public Image m_AreYouSureWithoutChargeText;
	public Image m_YesButton;
	public Image m_YesButtonDot;
	public Image m_NoButton;
	public Image m_NoButtonDot;
	public Image m_BlackBG;

	public LivesWidget m_LivesWidget;

	/// <summary>
	/// Blocks repeated Yes clicks; No, Hide and every dialog hide clear it again.
	/// </summary>
	public bool m_YesClicked;
	/// <summary>
	/// Set after the first Show so the marker reparenting below happens once per instance.
	/// </summary>
	public bool m_RedGlowSet;

	public LevelSelect.eLevels m_CurrentLevel = LevelSelect.eLevels.LEVEL_TOWN;

	/// <summary>
	/// Only the first instance to wake claims this, but destroying any instance clears it.
	/// </summary>
	public static PauseMenu Instance = null;

	/// <summary>
	/// Stops fades still running on each dialog element, so a new show or hide starts from the
	/// colours set right after it.
	/// </summary>
	void KillDialogTweens()
	{
		m_DesignOutline.DOKill();
		m_BlackBG.DOKill();
		m_AreYouSureText.DOKill();
		m_AreYouSureWithoutChargeText.DOKill();
		m_YesButton.DOKill();
		m_YesButtonDot.DOKill();
		m_NoButton.DOKill();
		m_NoButtonDot.DOKill();
	}

	public void ShowAreYouSure()
	{
		// Cancels a deactivation left pending by an earlier hide, which would otherwise switch the
		// dialog off while it fades in.
		CancelInvoke("LateHideAreYouSure");
		KillDialogTweens();

		// Each element starts fully transparent. The black background then fades in within 0.2 s,
		// while the rest takes 1 s.
		Color transparent = Color.white;
		transparent.a = 0f;
		m_AreYouSureText.color = transparent;
		m_AreYouSureWithoutChargeText.color = transparent;
		m_YesButton.color = transparent;
		m_YesButtonDot.color = transparent;
		m_NoButton.color = transparent;
		m_NoButtonDot.color = transparent;
		m_DesignOutline.color = transparent;

		transparent = Color.black;
		transparent.a = 0f;
		m_BlackBG.color = transparent;

		m_AreYouSure.SetActive(true);

		m_AreYouSureText.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_AreYouSureWithoutChargeText.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_YesButton.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_YesButtonDot.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_NoButton.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_NoButtonDot.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_DesignOutline.DOFade(1f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_BlackBG.DOFade(1f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);

		m_LivesWidget.Show();
	}

	public void HideAreYouSure()
	{
		KillDialogTweens();

		Color transparent = Color.white;
		transparent.a = 0f;
		m_AreYouSureText.color = transparent;
		m_AreYouSureWithoutChargeText.color = transparent;
		m_YesButton.color = transparent;
		m_YesButtonDot.color = transparent;
		m_NoButton.color = transparent;
		m_NoButtonDot.color = transparent;

		// On hiding the timings swap: the elements fade out in 0.2 s, and the background takes 1
		// s.
		m_AreYouSureText.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_AreYouSureWithoutChargeText.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_YesButton.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_YesButtonDot.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_NoButton.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_NoButtonDot.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_DesignOutline.DOFade(0f, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
		m_BlackBG.DOFade(0f, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);

		CancelInvoke("LateHideAreYouSure");
		// Invoke counts scaled time, so the delay is multiplied by the time scale to stay near 0.8
		// real seconds. At a scale of 0.5 it waits 0.4 game seconds, which is 0.8 real ones.
		Invoke("LateHideAreYouSure", 0.8f * Time.timeScale);

		m_LivesWidget.Hide();
		m_YesClicked = false;
	}

	void LateHideAreYouSure()
	{
		m_YesClicked = false;
		m_AreYouSure.SetActive(false);
	}

	void Awake()
	{
		if (Instance == null)
			Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public override void Show()
	{
		base.Show();
		m_AreYouSure.SetActive(false);

		if (m_ChildImages == null)
			m_ChildImages = GetComponentsInChildren<Image>(true);

		if (m_ChildTexts == null)
			m_ChildTexts = GetComponentsInChildren<Text>(true);

		// Each image starts 0.05 s after the one before it, so with 20 images the last one begins
		// 0.95 s in. The texts restart this stagger from zero.
		float delay = 0f;
		if (m_ChildImages != null)
		{
			foreach (Image image in m_ChildImages)
			{
				Color start = Color.white;
				start.a = 0f;
				image.color = start;
				image.DOKill();
				image.DOColor(Color.white, 1f).SetEase(Ease.InOutQuad).SetDelay(delay).SetUpdate(true);
				delay += 0.05f;
			}
		}

		if (m_ChildTexts != null)
		{
			delay = 0f;
			foreach (Text text in m_ChildTexts)
			{
				Color start = Color.white;
				start.a = 0f;
				text.color = start;
				text.DOKill();
				text.DOColor(Color.white, 1f).SetEase(Ease.InOutQuad).SetDelay(delay).SetUpdate(true);
				delay += 0.05f;
			}
		}

		m_CurrentLevel = Game.Instance.m_Level;
		m_CurrentLevelIndex = Game.Instance.m_CurrentLevelIndex;

		// m_Level counts from one here, so level 1 shows label 0. Only that one of the five labels
		// stays active, and its OnEnable is called directly.
		for (int level = 0; level < 5; level++)
		{
			m_LevelText[level].gameObject.SetActive(level == (int)Game.Instance.m_Level - 1);
		}
		m_LevelText[(int)Game.Instance.m_Level - 1].OnEnable();

		// Each marker fades in to white, or to grey while locked, in place of the fade above. The
		// red glow is moved only once per menu instance, because the reparenting below is not
		// undone.
		for (int index = 0; index < 8; index++)
		{
			Image indexImage = m_LevelIndexImages[index];

			indexImage.DOKill();
			if (isLevelUnlocked(m_CurrentLevel, index))
				indexImage.DOColor(Color.white, 1f).SetEase(Ease.InOutQuad).SetUpdate(true);
			else
				indexImage.DOColor(new Color(0.6f, 0.6f, 0.6f, 0.6f), 1f).SetEase(Ease.InOutQuad).SetUpdate(true);

			// Centres the glow on the current marker and moves it to the marker's old parent. The
			// marker then becomes a child of the glow, so the marker moves with it.
			if (!m_RedGlowSet && index == m_CurrentLevelIndex)
			{
				m_RedGlow.transform.SetParent(indexImage.transform);
				m_RedGlow.transform.localPosition = Vector3.zero;
				m_RedGlow.transform.SetParent(indexImage.transform.parent);
				indexImage.transform.SetParent(m_RedGlow.transform);
			}
		}
		m_RedGlowSet = true;

		if (LivesManager.isChargeUnlimited())
		{
			m_AreYouSureWithoutChargeText.gameObject.SetActive(true);
			m_AreYouSureText.gameObject.SetActive(false);
		}
		else
		{
			// Without unlimited charge, leaving mid-game costs a life, so its text is shown; a failed
			// game has already taken one.
			m_AreYouSureWithoutChargeText.gameObject.SetActive(Game.Instance.m_GameFailed);
			m_AreYouSureText.gameObject.SetActive(!Game.Instance.m_GameFailed);
		}
	}

	public bool isLevelUnlocked(LevelSelect.eLevels level, int levelIndex)
	{
		// Reads a key built from the level name and index, such as LEVEL_TOWN_2_UNLOCKED. A
		// missing key or any value other than 1 counts as locked.
		return PlayerPrefs.GetInt(level.ToString() + "_" + levelIndex + "_UNLOCKED", 0) == 1;
	}

	public void SettingsClicked()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.SETTINGS);
	}

	public override void Hide()
	{
		m_YesClicked = false;
		base.Hide();

		if (m_ChildImages == null)
			m_ChildImages = GetComponentsInChildren<Image>(true);

		if (m_ChildImages != null)
		{
			foreach (Image image in m_ChildImages)
			{
				image.DOKill();
				image.DOFade(0f, 0.5f).SetEase(Ease.InQuad).SetUpdate(true);
			}
		}

		if (m_ChildTexts == null)
			m_ChildTexts = GetComponentsInChildren<Text>(true);

		if (m_ChildTexts != null)
		{
			foreach (Text text in m_ChildTexts)
			{
				text.DOKill();
				text.DOFade(0f, 0.5f).SetEase(Ease.InQuad).SetUpdate(true);
			}
		}
	}

	public void Play()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		Game.Instance.PlayClicked();
	}

	public void Home()
	{
		m_Home = true;
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		ShowAreYouSure();
	}

	public void Reload()
	{
		m_Home = false;
		ShowAreYouSure();
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
	}

	public bool isChargeUnlimited()
	{
		return PlayerPrefs.GetInt("CHARGE_UNLIMITED", 0) == 1;
	}

	public void Yes()
	{
		if (m_YesClicked)
			return;

		m_YesClicked = true;
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);

		int lives = LivesManager.GetLives();
		// With no lives and limited charge, the store opens instead and m_YesClicked stays set.
		// Further Yes clicks then do nothing until No or a hide clears it.
		if (lives <= 0 && !LivesManager.isChargeUnlimited())
		{
			ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.STORE);
		}
		else
		{
			LivesManager.TakeOneLife();
			LateYes();
		}
	}

	/// <summary>
	/// Calls the named method through SendMessage after delay seconds of unscaled time, so it fires
	/// even when the time scale is zero.
	/// </summary>
	public void InvokeRealTime(string functionName, float delay)
	{
		StartCoroutine(InvokeRealTimeHelper(functionName, delay));
	}

	IEnumerator InvokeRealTimeHelper(string functionName, float delay)
	{
		float timeElapsed = 0f;
		while (timeElapsed < delay)
		{
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
		}
		SendMessage(functionName);
	}

	public void LateYes()
	{
		print("Late Yes");
		// Time is set back to normal speed before the main menu loads or the retry starts.
		Time.timeScale = 1f;

		if (m_Home)
		{
			// The flag is written and saved to disk before the scene load, so it outlives this
			// scene.
			PlayerPrefs.SetInt("ShowLevelSelect", 1);
			PlayerPrefs.Save();
			Application.LoadLevel("Main Menu");
		}
		else
		{
			Game.Instance.Retry();
		}
	}

	public void No()
	{
		m_YesClicked = false;
		m_Home = false;
		HideAreYouSure();
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
	}

	void LevelProgress(float val)
	{
	}

	public void WorkshopClicked()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0);
		ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.WORK_SHOP);
	}
}
