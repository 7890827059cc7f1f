using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

/// <summary>
/// Runs one stage of a world in a level scene: loads the stage from the world's map, starts the
/// vehicle and the HUD, and handles pause, win, loss and retry. The world and stage come from
/// PlayerPrefs "LevelLoad" and "LevelIndex".
/// </summary>
public class Game : MonoBehaviour
{
    public static Game Instance = null;

    public LevelSelect.eLevels m_Level = LevelSelect.eLevels.LEVEL_TOWN;
    /// <summary>
    /// Stage 0 to 7 of the world; 7 is the boss stage.
    /// </summary>
    public int m_CurrentLevelIndex = 0;

    public Vehicle m_PlayerVehicle;
    public Tutorial m_Tutorial;
    public Texture2D m_ScreenShotTexture;

    public bool m_GameOver = false;
    /// <summary>
    /// Set when the vehicle is destroyed; stays set for the rest of the scene.
    /// </summary>
    public bool m_GameFailed = false;
    public bool m_Paused = false;

    /// <summary>
    /// Seconds between the end of a stage and its end screen.
    /// </summary>
    public float m_EndScreenDelay = 2.0f;
    public int m_CountDownSeconds = 3;

    private float m_VehicleStartX = 0f;
    private float m_TimeScaleBeforePause = 1f;

    private static readonly string[] m_LevelNames = { "Town", "Ocean", "Forest", "City", "Sky" };

    /// <summary>
    /// Enemies can be hurt only while the stage is being played.
    /// </summary>
    public bool TakingDamage
    {
        get { return !m_GameOver && !m_Paused; }
    }

    /// <summary>
    /// The stage is read here, before any Start, because the vehicle asks for the level name in
    /// its own Start.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
            Instance = this;

        m_Level = (LevelSelect.eLevels)PlayerPrefs.GetInt("LevelLoad", (int)m_Level);
        m_CurrentLevelIndex = PlayerPrefs.GetInt("LevelIndex", m_CurrentLevelIndex);
        PlayerPrefs.SetInt("LevelLoad", (int)m_Level);
        PlayerPrefs.SetInt("LevelIndex", m_CurrentLevelIndex);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void OnEnable()
    {
        CraftingLab.OnChangedSpellPick += HandleOnChangedSpellPick;
    }

    void OnDisable()
    {
        CraftingLab.OnChangedSpellPick -= HandleOnChangedSpellPick;
    }

    void Start()
    {
        Time.timeScale = 1f;

        DynamicLoader loader = DynamicLoader.Instance;
        loader.m_MapName = GetLevelName();
        loader.m_CurrentLoadIndex = m_CurrentLevelIndex;
        loader.FillObjectPool();
        loader.YesSpawn();
        loader.Parse();

        m_VehicleStartX = m_PlayerVehicle.transform.position.x;
        m_PlayerVehicle.InitAuto();
        m_PlayerVehicle.StartAnimationAuto();

        GUIController gui = GUIController.Instance;
        m_Tutorial = gui.m_Tutorial;
        gui.SetLevelText();
        gui.ShowGUI();
        gui.ShowPauseButton();
        gui.ShowLevelProgressBar();
        gui.DisappearGUI();
        gui.Invoke("AppearGUI", 1.0f);

        SpellManager.Instance.PreloadSpells();
        SpellManager.Instance.ShowSpellButtons();
        if (SpellManager.Instance.m_ShowTutorial)
            Invoke("SpellTutorial", 4.0f);

        if (AspectRatioFixer.Instance != null)
            AspectRatioFixer.Instance.StartIntroMove();

        if (Controller.Instance != null)
            Controller.Instance.m_InputEnabled = true;
    }

    void Update()
    {
        if (!m_GameOver)
            m_PlayerVehicle.Glow();
    }

    void SpellTutorial()
    {
        GUIController.Instance.TutorialCheck(Tutorial.eTutorial.USE_SPELL);
    }

    /// <summary>
    /// World name as the scene, the map file and the config keys use it, e.g. "Town".
    /// </summary>
    public string GetLevelName()
    {
        return m_LevelNames[(int)m_Level - 1];
    }

    /// <summary>
    /// 0 where the vehicle started, 1 at the end of the stage, which lies the stage's length past
    /// x 100 (see DynamicLoader.ReadMap).
    /// </summary>
    public float GetLevelProgress()
    {
        PartInfo.InfoDefine stage = PartInfo.Instance.m_InfoDefines[m_CurrentLevelIndex];
        float endX = stage.m_EndPosition - stage.m_StartPosition + 100.0f;
        float progress = (m_PlayerVehicle.transform.position.x - m_VehicleStartX) / (endX - m_VehicleStartX);
        return Mathf.Clamp01(progress);
    }

    public void SetCurrentLevelIndex(int levelIndex)
    {
        m_CurrentLevelIndex = levelIndex;
        PlayerPrefs.SetInt("LevelIndex", levelIndex);
        PlayerPrefs.Save();
    }

    public void CollidedWithPlayer(int damage, DynamicLoader.eObjectName damager)
    {
        m_PlayerVehicle.TakeDamage(damage, damager);
    }

    public void CameraShake()
    {
        Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.15f, 0.15f, 0f), 0.05f).SetLoops(4, LoopType.Yoyo);
    }

    public void FadeToBlack()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(0.5f, 0.5f);
    }

    public void FadeToWhite()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(0f, 0.5f);
    }

    /// <summary>
    /// Vehicle and input stop with the clock; the previous time scale (slow motion, for one) comes
    /// back on resume.
    /// </summary>
    public void Pause()
    {
        StopCoroutine("CountDown");
        GUIController.Instance.m_PausetimerText.gameObject.SetActive(false);

        if (!m_Paused)
            m_TimeScaleBeforePause = Time.timeScale;
        m_Paused = true;
        Time.timeScale = 0f;

        m_PlayerVehicle.PauseMovement();
        GUIController.Instance.PauseAppear();
        GUIController.Instance.HidePauseButton();

        if (AspectRatioFixer.Instance != null)
            AspectRatioFixer.Instance.Pause();

        if (Controller.Instance != null)
            Controller.Instance.m_InputEnabled = false;
    }

    public void PlayClicked()
    {
        ScreenTransitionController.Instance.UnloadScreen(ScreenTransitionController.eScreen.PAUSE_MENU);
        GUIController.Instance.MenuBGFade(0f, 0.5f);
        FadeToWhite();
        ResumeCountDown();
    }

    /// <summary>
    /// Counts m_CountDownSeconds seconds down in GUIController.m_PausetimerText on real time, then
    /// resumes play.
    /// </summary>
    public void ResumeCountDown()
    {
        StopCoroutine("CountDown");
        StartCoroutine("CountDown");
    }

    IEnumerator CountDown()
    {
        Text timerText = GUIController.Instance.m_PausetimerText;
        timerText.gameObject.SetActive(true);

        for (int count = m_CountDownSeconds; count > 0; count--)
        {
            timerText.text = count.ToString();
            float timeElapsed = 0f;
            while (timeElapsed < 1f)
            {
                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
        }

        timerText.gameObject.SetActive(false);
        Resume();
    }

    /// <summary>
    /// A vehicle held by StopAllMotion (boss fight) or wrecked stays where it is.
    /// </summary>
    public void Resume()
    {
        m_Paused = false;
        Time.timeScale = m_TimeScaleBeforePause;

        if (!m_GameOver && !m_PlayerVehicle.m_StopMovement)
            m_PlayerVehicle.ResumeMovement();

        GUIController.Instance.ResumeAppear();
        if (!m_GameOver)
            GUIController.Instance.ShowPauseButton();

        if (AspectRatioFixer.Instance != null)
            AspectRatioFixer.Instance.Resume();

        if (Controller.Instance != null)
            Controller.Instance.m_InputEnabled = true;
    }

    public void StopAllMotion()
    {
        m_PlayerVehicle.StopMovement();
    }

    public void ResumeAllMotion()
    {
        m_PlayerVehicle.StartMovement();
    }

    /// <summary>
    /// The boss has appeared: the vehicle drives up to it and stops there, and the progress bar
    /// makes way for the fight.
    /// </summary>
    public void BossActivate()
    {
        m_PlayerVehicle.BossMove();
        GUIController.Instance.HideLevelProgressBar();
    }

    /// <summary>
    /// The vehicle reached the end of the stage: the next stage is unlocked, or after the boss
    /// stage the world is marked complete and the next world's first stage unlocked.
    /// </summary>
    public void MoveComplete()
    {
        if (m_GameOver)
            return;

        if (m_CurrentLevelIndex < 7)
        {
            PlayerPrefs.SetInt(m_Level + "_" + (m_CurrentLevelIndex + 1) + "_UNLOCKED", 1);
        }
        else
        {
            PlayerPrefs.SetInt(m_Level + "_Complete", 1);
            if (m_Level != LevelSelect.eLevels.LEVEL_SKY)
                PlayerPrefs.SetInt((m_Level + 1) + "_0_UNLOCKED", 1);
        }
        PlayerPrefs.Save();

        if (AnalyticsManager.Instance != null)
            AnalyticsManager.Instance.LevelCompletion();

        TakeScreenShot();
        Gameover(false);
    }

    void TakeScreenShot()
    {
        m_ScreenShotTexture = new Texture2D(Screen.width, Screen.height);
        m_ScreenShotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        m_ScreenShotTexture.Apply();
    }

    /// <summary>
    /// Ends the stage; after m_EndScreenDelay the failed or the completed screen opens. A failure
    /// costs a life.
    /// </summary>
    public void Gameover(bool failed)
    {
        if (m_GameOver)
            return;

        m_GameOver = true;
        StopCoroutine("CountDown");

        GUIController.Instance.HidePauseButton();
        SpellManager.Instance.HideSpellButtons();

        if (failed)
        {
            m_GameFailed = true;
            LivesManager.TakeOneLife();
            AutoExplosionEffect.Instance.Explode();

            if (AnalyticsManager.Instance != null)
            {
                AnalyticsManager.Instance.LevelFailed();
                if (m_CurrentLevelIndex == 7)
                    AnalyticsManager.Instance.BossFailed();
            }

            Invoke("ShowLevelFailed", m_EndScreenDelay);
        }
        else
        {
            Invoke("ShowLevelComplete", m_EndScreenDelay);
        }
    }

    void ShowLevelComplete()
    {
        ShowEndScreen(ScreenTransitionController.eScreen.LEVEL_COMPLETE);
    }

    void ShowLevelFailed()
    {
        ShowEndScreen(ScreenTransitionController.eScreen.LEVEL_FAILED);
    }

    void ShowEndScreen(ScreenTransitionController.eScreen screen)
    {
        GUIController.Instance.HideTutorial();
        GUIController.Instance.HideGUI();
        GUIController.Instance.MenuBGFade(1f, 0.5f);
        ScreenTransitionController.Instance.InScreen(screen);
    }

    /// <summary>
    /// Plays the same stage again by reloading the world's scene.
    /// </summary>
    public void Retry()
    {
        Time.timeScale = 1f;

        if (AnalyticsManager.Instance != null)
            AnalyticsManager.Instance.Retry();

        PlayerPrefs.SetInt("LevelLoad", (int)m_Level);
        SetCurrentLevelIndex(m_CurrentLevelIndex);
        Application.LoadLevel(GetLevelName());
    }

    public void PlayAd()
    {
        if (Advertisement.IsReady())
            Advertisement.Show(null, new ShowOptions());
    }

    public void Share()
    {
        string text = "I just cleared " + GetLevelName() + " " + (m_CurrentLevelIndex + 1) + "!";
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
    }

    /// <summary>
    /// Closing the workshop in a level: the loadout may have changed, so the spell buttons are
    /// rebuilt and the screen the workshop was opened from comes back.
    /// </summary>
    void HandleOnChangedSpellPick()
    {
        SpellManager.Instance.PreloadSpells();
        ScreenTransitionController.Instance.ShowPreviousScreen();
    }
}
