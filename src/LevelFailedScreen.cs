/*
 * Shows the level-failed screen: Show fades in every child image, displays what last damaged the
 * player, and fills either the stage progress bar or, on stage 7, the boss health bar.
 * RetryClicked runs the same PlayerPrefs ad countdown as the completion screen, then retries after
 * half a second if lives remain or charging is unlimited, and otherwise opens the store.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class LevelFailedScreen : Screens 
{
	public int 				m_CurrentLevelIndex;
	public Image 			m_BossIcon;
	public LanguageChanger[]m_LevelText;
	public Image 			m_PreviewWindow;
	public Image 			m_PreviewImage;
	public Image			m_BossPreviewImage;
	public Image 			m_RedGlow;
	public LevelSelect.eLevels		m_CurrentLevel = LevelSelect.eLevels.LEVEL_TOWN;
	public LivesWidget 		m_LivesWidget;
	public GameObject 		m_ProgressBar;
	public Text				m_ProgressText;
	public Image			m_MainProgressBar;
	public GameObject 		m_BossProgressBar;
	public Text				m_BossProgressText;
	public Image			m_BossMainProgressBar;
	/// <summary>
	/// Every Image under the screen, inactive ones included, collected on the first Show or Hide.
	/// </summary>
	private Image[] 		m_ChildImages;
	public Image			m_BrokenAuto;
	
	public override void Show()
	{
		base.Show ();
		
		m_BrokenAuto.gameObject.SetActive (false);
		m_LivesWidget.gameObject.SetActive (false);
		m_BrokenAuto.gameObject.SetActive (true);
		m_LivesWidget.Show ();
		
		if (m_ChildImages == null)
		{
			m_ChildImages = GetComponentsInChildren<Image> (true);
		}
		
		if(m_ChildImages != null)
		{
			for (int i = 0; i < m_ChildImages.Length; i++) {
				m_ChildImages [i].DOKill ();
				// SetUpdate(true) makes the fade ignore Time.timeScale, so it still runs while the
				// game is paused.
				m_ChildImages [i].DOFade (1, 0.5f).SetEase (Ease.InQuad).SetUpdate(true);
			}
		}
		m_LivesWidget.SetLives ();
		m_PreviewImage.sprite = DynamicLoader.Instance.GetPreviewImage (Game.Instance.m_PlayerVehicle.m_LastDamager);
		m_BossPreviewImage.sprite = m_PreviewImage.sprite;
		m_CurrentLevel = Game.Instance.m_Level;
		m_CurrentLevelIndex = Game.Instance.m_CurrentLevelIndex;
		
		for (int i = 0; i < 5; i++) {
			m_LevelText [i].gameObject.SetActive ((int)Game.Instance.m_Level - 1 == i);
		}
		m_LevelText [(int)Game.Instance.m_Level - 1].OnEnable ();
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_LEVEL_FAILED);
		
		// Stage 7 is the boss stage: it shows the boss bar filled from the saved BOSS_HEALTH
		// value, which reads as 0 if never saved; other stages show level progress.
		m_ProgressBar.gameObject.SetActive (Game.Instance.m_CurrentLevelIndex != 7);
		m_BossProgressBar.gameObject.SetActive (Game.Instance.m_CurrentLevelIndex == 7);
		if(Game.Instance.m_CurrentLevelIndex != 7)
		{
			Progress (Game.Instance.GetLevelProgress ());
		}
		else
		{
			float bossHealth = PlayerPrefs.GetFloat ("BOSS_HEALTH");
			BossProgress(bossHealth);
		}
	}
	
	void Progress(float val)
	{
		// Truncates to a whole percent: 0.456 shows "45%" and fills 45.6% of the bar.
		m_ProgressText.text = (int)(val * 100) + "%";
		m_MainProgressBar.fillAmount = val;
	}
	
	void BossProgress(float val)
	{
		// Same scale as Progress but without the percent sign: 0.8 shows "80".
		m_BossProgressText.text = (int)(val * 100) + string.Empty;
		m_BossMainProgressBar.fillAmount = val;
	}

	public override void Hide()
	{
		base.Hide ();
		m_LivesWidget.Hide ();
		
		if (m_ChildImages == null)
		{
			m_ChildImages = GetComponentsInChildren<Image> (true);
		}
		
		if(m_ChildImages != null)
		{
			for (int i = 0; i < m_ChildImages.Length; i++) {
				m_ChildImages [i].DOKill ();
				m_ChildImages [i].DOFade (0, 0.5f).SetEase (Ease.InQuad).SetUpdate(true);
			}
		}
		if (Game.Instance != null) 
		{
			ScreenTransitionController.Instance.UnloadScreen (ScreenTransitionController.eScreen.LEVEL_FAILED);
		}
	}

	public void HomeClicked()
	{
		AnalyticsManager.Instance.HomeAfterDeath ();
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		PlayerPrefs.SetInt ("ShowLevelSelect", 1);
		PlayerPrefs.Save ();
		Application.LoadLevel ("Main Menu");
	}

	/// <summary>
	/// The ad countdown shares the LevelCompleteAdCounter key with the completion screen, so
	/// retries and completions count toward one interval; here it only moves while ads are enabled.
	/// </summary>
	public void RetryClicked()
	{
		bool Ads = PlayerPrefs.GetInt ("DISABLED_ADS", 0) == 0;

		// Check for ads on retry forever.
		if (Ads) 
		{
			int LevelCompleteAdCounter = PlayerPrefs.GetInt ("LevelCompleteAdCounter", 0);
			if (LevelCompleteAdCounter == 0) 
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
		}

		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		
		int LivesLeft = LivesManager.GetLives ();
		if(LivesLeft > 0 || LivesManager.isChargeUnlimited())
		{
			// Cancelling first keeps repeated taps from queuing more than one retry.
			CancelInvoke("LateRetry");
			Invoke("LateRetry", 0.5f);
		}
		else
		{
			ScreenTransitionController.Instance.InScreen (ScreenTransitionController.eScreen.STORE);
		}
	}

	void LateRetry()
	{
		Game.Instance.Retry ();
	}
}
