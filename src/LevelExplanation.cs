/*
 * Holds the between-levels slideshow while the chosen world's scene loads in the background. Start
 * reads the LevelLoad preference, starts the slideshow and begins an async load held back from
 * activating; Update reveals the Next button once the load is ready and at least five seconds have
 * passed, and NextClicked lets the scene activate two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class LevelExplanation : MonoBehaviour {

	public Button m_NextButton;
	public Image m_LoadingSprite;

	/// <summary>
	/// Async load of the target scene, kept so activation can be released later.
	/// </summary>
	private	AsyncOperation		m_AsyncSceneLoader;
	/// <summary>
	/// True from the start of the load until Update reveals the Next button; NextClicked is ignored
	/// while it is set.
	/// </summary>
	private bool 				m_SceneLoading = false;
	private float 				m_Timer = 0.0f;

	public LevelSelect.eLevels 	m_LevelLoad;
	public GameObject 			m_ScreenOn;
	public GameObject 			m_LoadingText;
	public GameObject 			m_LetsGoText;
	public InbetweenController 	m_InbetweenController;

	public int GetCurrentLevelIndex()
	{
		return PlayerPrefs.GetInt ("LevelIndex", 0);
	}

	void Start () 
	{
		m_ScreenOn.gameObject.SetActive (false);
		m_NextButton.gameObject.SetActive (false);
		m_LevelLoad = (LevelSelect.eLevels)PlayerPrefs.GetInt("LevelLoad", 0);
		m_InbetweenController.gameObject.SetActive(true);
		m_InbetweenController.StartSlideShow (m_LevelLoad);
		m_LetsGoText.SetActive (false);
		StartLoadingLevel ();
	}

	void OnDestroy()
	{
		// Kills every DOTween tween, not only this object's, when the screen is destroyed.
		DG.Tweening.DOTween.KillAll ();
	}

	void StartLoadingLevel()
	{
		string sceneName = string.Empty;
		int levelIndex = 0;
		switch(m_LevelLoad)
		{
		case LevelSelect.eLevels.LEVEL_TOWN:
			sceneName = "Town";
			levelIndex = 0;
			break;
		case LevelSelect.eLevels.LEVEL_OCEAN:
			sceneName = "Ocean";
			levelIndex = 1;
			break;
		case LevelSelect.eLevels.LEVEL_FOREST:
			sceneName = "Forest";
			levelIndex = 2;
			break;
		case LevelSelect.eLevels.LEVEL_CITY:
			sceneName = "City";
			levelIndex = 3;
			break;

		case LevelSelect.eLevels.LEVEL_SKY:
			sceneName = "Sky";
			levelIndex = 4;
			break;

		}
		LoadLevel(sceneName, levelIndex);
	}

	void Update()
	{
		if (!m_SceneLoading)
			return;
		
		m_Timer += Time.deltaTime;
		
		// With activation held back, Unity's load progress stops at 0.9, so above 0.89 means the
		// scene is ready to activate.
		if (m_Timer > 5 && m_AsyncSceneLoader != null && m_AsyncSceneLoader.progress > 0.89f)
		{
			m_SceneLoading = false;
			m_LoadingText.SetActive(false);
			m_LetsGoText.SetActive (true);
			m_NextButton.gameObject.SetActive (true);
			m_LoadingSprite.gameObject.SetActive (false);
		}
	}


	public void NextClicked()
	{
		SoundManager.Instance.PlayClip (SoundManager.eSounds.SOUND_BUTTON_CLICK);
		if (m_SceneLoading)
			return;

		m_NextButton.gameObject.SetActive (false);
		m_LoadingText.gameObject.SetActive (false);
		StartCoroutine (LoadActualLevel ());
	}

	public void PlayLevel()
	{
		m_AsyncSceneLoader.allowSceneActivation = true;
	}

	IEnumerator LoadActualLevel()
	{
		// Two seconds pass between the click and releasing scene activation.
		yield return new WaitForSeconds (2f);
		PlayLevel ();
	}

	public void LoadLevel(string sceneName, int levelIndex)
	{
		m_ScreenOn.gameObject.SetActive (true);
		m_Timer = 0.0f;
		StartCoroutine (LoadSceneAsync (sceneName));
	}
	
	IEnumerator LoadSceneAsync(string sceneName) 
	{		
		m_SceneLoading = true;
		m_AsyncSceneLoader = Application.LoadLevelAsync (sceneName); 
		m_AsyncSceneLoader.priority = 100;
		m_AsyncSceneLoader.allowSceneActivation = false;
		
		yield return m_AsyncSceneLoader;
	}
}	
