/*
 * Runs the in-game HUD as a static instance. It shows and hides the GUI, fades the menu backdrops,
 * bounces HUD pieces in with staggered delays and tracks level progress every frame. Update pulls
 * progress from Game and moves a spawned marker along the main progress bar. The marker exists
 * only between ShowGUI and HideGUI, and Progress does nothing without it. PauseAppear and
 * ResumeAppear pause and replay the appear tweens, and they also requeue a pending delayed
 * AppearGUI call. Start and SetLevelText read the current level from Game to choose angle limits,
 * icons and the visible level label.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class GUIController : MonoBehaviour
{
	public ColorBlender m_HealthBorder;
	public Text m_ProgressText;
	public Image m_MainProgressBar;
	public GameObject m_AutoImagePrefab;
	private GameObject m_AutoImage;
	public RectTransform m_HealthBar;
	public RectTransform m_LevelProgressBar;
	public GameObject m_PauseButton;
	public GameObject m_GUI;
	public Image m_BossIcon;
	public Sprite[] m_BossIconSprites;
	public Image m_LevelIndexIcon;
	public Sprite[] m_LevelIndexIconSprites;
	public LanguageChanger[] m_LevelText;
	public Image m_MenuBG;
	public Image m_MenuFG;
	public Tutorial m_Tutorial;
	/// <summary>
	/// Aim angle limits in degrees, overwritten in Start according to the current level.
	/// </summary>
	public float m_MinAngle;
	public float m_MaxAngle;
	public Image m_FlagEnd;
	/// <summary>
	/// Set once progress passes 95%. After that, ShowGUI no longer greys the end flag.
	/// </summary>
	private bool m_FlagEnding;
	public Text m_PausetimerText;
	public LivesWidget m_LivesWidget;
	public RectTransform m_NumberSlot;
	public RectTransform m_Auto;
	public RectTransform m_Hud;
	public RectTransform m_Bars;
	public RectTransform m_SpellButtons;
	public float m_FireDelay = 0.2f;
	public bool m_ClearedToFire = true;
	/// <summary>
	/// Records that PauseAppear cancelled a delayed AppearGUI call, so that ResumeAppear schedules
	/// it again.
	/// </summary>
	private bool m_ReAppearGUI;
	private Vector3 m_AutoImageLocalScale = new Vector3(1f, 1f, 1f);
	/// <summary>
	/// Reused for the marker's local position. Progress changes only x, so y and z stay zero.
	/// </summary>
	private Vector3 m_AutoImageLocalPosition = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Set by the first instance to run Awake and cleared only by that same instance's OnDestroy.
	/// </summary>
	public static GUIController Instance = null;
	public bool isTutorialRunning()
	{
		return this.m_Tutorial.m_TutorialRunning;
	}
	public void MenuBGFade(float fade, float time)
	{
		// Completing first snaps any running fade to its end colour before the kill.
		// SetUpdate(true) lets the fade run regardless of time scale. The colour becomes black as
		// well as taking the new alpha, so any tint on the image is replaced.
		this.m_MenuBG.DOComplete();
		this.m_MenuBG.DOKill(false);
		this.m_MenuBG.DOColor(new Color(0f, 0f, 0f, fade), time).SetUpdate(true);
	}
	public void MenuFGFade(float fade, float time)
	{
		// Unlike MenuBGFade, the running fade is killed without completing, so the new fade starts
		// from the current alpha.
		this.m_MenuFG.DOKill(false);
		this.m_MenuFG.DOFade(fade, time).SetUpdate(true);
	}
    public void ShowGUI()
    {
        this.MenuBGFade(0f, 0.5f);
        // The progress marker is spawned only if none exists. It is parented under the main bar so
        // that Progress can place it in the bar's local space.
        if (this.m_AutoImage == null)
        {
            this.m_AutoImage = Instantiate(this.m_AutoImagePrefab);
            this.m_AutoImage.transform.SetParent(this.m_MainProgressBar.transform);
            this.m_AutoImage.transform.localScale = this.m_AutoImageLocalScale;
        }

        // Greys the end flag unless the level has already passed 95% progress.
        if (!this.m_FlagEnding)
        {
            this.m_FlagEnd.DOBlendableColor(Color.gray, 1f);
        }

        this.m_GUI.gameObject.SetActive(true);
        this.m_LivesWidget.SetLives();
    }
    public void HideGUI()
    {
        if (this.m_AutoImage != null)
        {
            Destroy(this.m_AutoImage.gameObject);
            this.m_AutoImage = null;
        }
        this.m_GUI.gameObject.SetActive(false);
    }
    public void DisappearGUI()
    {
        // Collapses every HUD piece to zero scale so that AppearGUI can bounce them back in.
        m_Auto.localScale = Vector3.zero;
        m_HealthBar.localScale = Vector3.zero;
        m_LevelProgressBar.localScale = Vector3.zero;
        m_Hud.localScale = Vector3.zero;
        m_Bars.localScale = Vector3.zero;
        m_NumberSlot.localScale = Vector3.zero;
        m_SpellButtons.localScale = Vector3.zero;
    }
    public void AppearGUI()
    {
        // The staggered delays bring the pieces in this order: Auto at 0.1 s, health 0.4, bars
        // 0.6, level progress 0.8, spell buttons 1.0, HUD 1.2 and number slot 1.8. The HUD settles
        // at 0.36 scale and the spell buttons at 0.85 instead of 1.
        Ease ease = Ease.OutBounce;
        m_Auto.DOKill(false);
        m_Auto.DOScale(1f, 0.8f).SetEase(ease).SetDelay(0.1f);

        m_HealthBar.DOKill(false);
        m_HealthBar.DOScale(1f, 0.8f).SetEase(ease).SetDelay(0.4f);

        m_LevelProgressBar.DOKill(false);
        m_LevelProgressBar.DOScale(1f, 0.8f).SetEase(ease).SetDelay(0.8f);

        m_Hud.DOKill(false);
        m_Hud.DOScale(0.36f, 0.8f).SetEase(ease).SetDelay(1.2f);

        m_Bars.DOKill(false);
        m_Bars.DOScale(1f, 0.8f).SetEase(ease).SetDelay(0.6f);

        m_NumberSlot.DOKill(false);
        m_NumberSlot.DOScale(1f, 0.8f).SetEase(ease).SetDelay(1.8f);

        m_SpellButtons.DOKill(false);
        m_SpellButtons.DOScale(0.85f, 0.8f).SetEase(ease).SetDelay(1f);
    }

    public void PauseAppear()
    {
        // An AppearGUI call scheduled by Invoke is cancelled and remembered so that ResumeAppear
        // can schedule it again.
        if (IsInvoking("AppearGUI"))
        {
            print("Yes");
            this.m_ReAppearGUI = true;
            CancelInvoke("AppearGUI");
        }

        // Freezes the appear tweens mid-animation. DOPlay in ResumeAppear continues them from that
        // point.
        m_Auto.DOPause();
        m_HealthBar.DOPause();
        m_LevelProgressBar.DOPause();
        m_Hud.DOPause();
        m_Bars.DOPause();
        m_NumberSlot.DOPause();
        m_SpellButtons.DOPause();
    }
    public void ResumeAppear()
    {
        if (this.m_ReAppearGUI)
        {
            this.m_ReAppearGUI = false;
            // Reschedules the cancelled appear with a fresh 3 s delay rather than the time that
            // was left.
            CancelInvoke("AppearGUI");
            Invoke("AppearGUI", 3f);
        }

        m_Auto.DOPlay();
        m_HealthBar.DOPlay();
        m_LevelProgressBar.DOPlay();
        m_Hud.DOPlay();
        m_Bars.DOPlay();
        m_NumberSlot.DOPlay();
        m_SpellButtons.DOPlay();
    }
    public void ShowPauseButton()
    {
        this.m_PauseButton.gameObject.SetActive(true);
    }
    public void HidePauseButton()
    {
        this.m_PauseButton.gameObject.SetActive(false);
    }
    public void HideLevelProgressBar()
    {
        this.m_ProgressText.gameObject.SetActive(false);
        this.m_LevelProgressBar.gameObject.SetActive(false);
    }
    public void ShowLevelProgressBar()
    {
        this.m_ProgressText.gameObject.SetActive(true);
        this.m_LevelProgressBar.gameObject.SetActive(true);
    }
    private void Awake()
    {
        // Only the first controller registers itself. A later one still runs, but Instance keeps
        // pointing at the first.
        if (GUIController.Instance == null)
        {
            GUIController.Instance = this;
        }
        this.m_LivesWidget.gameObject.SetActive(false);
    }
    private void Progress(float val)
    {
        // Without the marker, as before ShowGUI or after HideGUI, nothing is updated, including
        // the text and the fill.
        if (this.m_AutoImage == null)
        {
            return;
        }
        // val is a 0 to 1 fraction. For example, 0.537 gives (int)53.7 = 53, shown as "53%". The
        // clamp limits only the text, not the fill or the marker position.
        this.m_ProgressText.text = Mathf.Clamp((int)(val * 100f), 0, 100) + "%";
        
        // The marker's x is the bar width times the fraction, so at 0.5 on a 400-wide bar the
        // marker sits at local x = 200.
        m_AutoImageLocalPosition.x = m_MainProgressBar.rectTransform.rect.width * val;
        this.m_AutoImage.transform.localPosition = m_AutoImageLocalPosition;
        this.m_MainProgressBar.fillAmount = val;

        // Past 95% the end flag blends to white once, and m_FlagEnding stops it from repeating.
        if (!this.m_FlagEnding && val > 0.95f)
        {
            this.m_FlagEnd.DOBlendableColor(Color.white, 1f);
            this.m_FlagEnding = true;
        }
    }
    private void OnDestroy()
    {
        if (GUIController.Instance == this)
            GUIController.Instance = null;
    }
    public void SetLevelText()
    {
        if (Game.Instance != null)
        {
            // m_Level is used as 1-based for the boss icons and labels, while m_CurrentLevelIndex
            // indexes the level icons directly. For example, level 3 uses boss sprite 2.
            this.m_BossIcon.sprite = this.m_BossIconSprites[(int)Game.Instance.m_Level - 1];
            this.m_LevelIndexIcon.sprite = this.m_LevelIndexIconSprites[Game.Instance.m_CurrentLevelIndex];
            // Of the five labels, only the one matching the level stays active. OnEnable is then
            // called directly so that the label refreshes even if it was already active, since
            // reactivating an active object does not run OnEnable.
            for (int i = 0; i < 5; i++)
            {
                this.m_LevelText[i].gameObject.SetActive((int)Game.Instance.m_Level - 1 == i);
            }
            this.m_LevelText[(int)Game.Instance.m_Level - 1].OnEnable();
        }
    }
    public void UpdateHealthBorder(float healthRatio)
    {
        // A ratio of 1 gives black and 0 gives red. For example, 0.5 gives a dark red of (0.5, 0,
        // 0), always at half alpha.
        Color borderColor = Color.Lerp(Color.red, Color.black, healthRatio);
        borderColor.a = 0.5f;
        this.m_HealthBorder.ColorBlend(borderColor, 0.5f, false, 0f, LoopType.Incremental, false);
    }
    public void HealthBorderFail()
    {
        // Blends the border to opaque black.
        this.m_HealthBorder.ColorBlend(Color.black, 0.5f, false, 0f, LoopType.Incremental, false);
    }
    
    public void ShowPauseMenu()
    {
        // The fades and the screen transition start before Game.Pause. The background fade ignores
        // time scale, so it still completes if pausing stops game time.
        Game.Instance.FadeToBlack();
        GUIController.Instance.MenuBGFade(1f, 0.5f);
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK, 0ul);
        ScreenTransitionController.Instance.InScreen(ScreenTransitionController.eScreen.PAUSE_MENU);
        Game.Instance.Pause();
    }
    public void LoadLevel()
    {
        // Loads the scene named "Loading" through the legacy Application.LoadLevel call.
        Application.LoadLevel("Loading");
    }
    private void Start()
    {
        if (Game.Instance != null)
        {
            // Ocean and sky allow -50 to 50 degrees and the other three levels allow -20 to 50.
            // Any other level value keeps the inspector values.
            switch (Game.Instance.m_Level)
            {
                case LevelSelect.eLevels.LEVEL_TOWN:
                    this.m_MinAngle = -20f;
                    this.m_MaxAngle = 50f;
                    break;
                case LevelSelect.eLevels.LEVEL_OCEAN:
                    this.m_MinAngle = -50f;
                    this.m_MaxAngle = 50f;
                    break;
                case LevelSelect.eLevels.LEVEL_FOREST:
                    this.m_MinAngle = -20f;
                    this.m_MaxAngle = 50f;
                    break;
                case LevelSelect.eLevels.LEVEL_CITY:
                    this.m_MinAngle = -20f;
                    this.m_MaxAngle = 50f;
                    break;
                case LevelSelect.eLevels.LEVEL_SKY:
                    this.m_MinAngle = -50f;
                    this.m_MaxAngle = 50f;
                    break;
            }
        }
    }
    public void TutorialCheck(Tutorial.eTutorial tutorial)
    {
        // Once the game is over, nothing happens. Otherwise the HUD appear animation is paused
        // first, and this method never resumes it.
        if (Game.Instance.m_GameOver)
        {
            return;
        }

        this.PauseAppear();
        switch (tutorial)
        {
            case Tutorial.eTutorial.LIVES:
                this.m_Tutorial.gameObject.SetActive(true);
                this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.LIVES);
                break;
            case Tutorial.eTutorial.FIRE_DOWN:
                this.m_Tutorial.gameObject.SetActive(true);
                this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.FIRE_DOWN);
                break;
            case Tutorial.eTutorial.FIRE_UP:
                this.m_Tutorial.gameObject.SetActive(true);
                this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.FIRE_UP);
                break;
            case Tutorial.eTutorial.SWIPE_UP_DOWN:
                this.m_Tutorial.gameObject.SetActive(true);
                this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.SWIPE_UP_DOWN);
                break;
            case Tutorial.eTutorial.DRAG_DROP_SPELL:
                this.m_Tutorial.gameObject.SetActive(true);
                this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.DRAG_DROP_SPELL);
                break;
            // USE_SPELL enables the tutorial object but shows the tutorial only when SpellManager
            // asks for it. A tutorial value not listed here leaves the tutorial object as it was.
            case Tutorial.eTutorial.USE_SPELL:
                this.m_Tutorial.gameObject.SetActive(true);
                if (SpellManager.Instance.m_ShowTutorial)
                {
                    this.m_Tutorial.ShowTutorial(Tutorial.eTutorial.USE_SPELL);
                }
                break;
        }
    }
    public void HideTutorial()
    {
        this.m_Tutorial.HideTutorial();
    }
    private void Update()
    {
        if (Game.Instance != null)
        {
            // Polls progress every frame, but only while a Game instance exists.
            this.Progress(Game.Instance.GetLevelProgress());
        }
    }
}
