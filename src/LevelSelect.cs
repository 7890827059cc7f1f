using UnityEngine;
using System.Collections;

/// <summary>
/// Level select screen: one LevelBase map per world side by side under m_ScrollContent; a
/// horizontal swipe moves to the next or previous world. Tapping an unlocked stage saves
/// "LevelLoad"/"LevelIndex" and loads the "Loading" scene.
/// </summary>
public class LevelSelect : Screens
{
    /// <summary>
    /// Stored as ints ("LevelLoad") and used as level - 1 to index per-world arrays.
    /// </summary>
    public enum eLevels
    {
        LEVEL_TOWN = 1,
        LEVEL_OCEAN,
        LEVEL_FOREST,
        LEVEL_CITY,
        LEVEL_SKY,
    }

    public static bool m_UnlockAllLevels = false;
    public static LevelSelect Instance = null;

    /// <summary>
    /// The worlds' maps, indexed by level - 1.
    /// </summary>
    public LevelBase[] m_Levels;
    public Transform m_ScrollContent;
    /// <summary>
    /// Local x distance between two worlds' maps under m_ScrollContent.
    /// </summary>
    public float m_WorldSpacing = 20f;
    public float m_ScrollSpeed = 8f;
    /// <summary>
    /// Screen pixels a touch has to travel sideways to change world.
    /// </summary>
    public float m_SwipeThreshold = 60f;

    /// <summary>
    /// Set when a level scene shows this screen after a win: no world change, and only the stage
    /// to be played next can be tapped.
    /// </summary>
    public bool m_SwipeDisabled = false;

    public int m_CurrentWorld = 0;

    private Vector3 m_TargetPosition;
    private bool m_SwipeDone = false;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        // The first stage is always open.
        if (!PlayerPrefs.HasKey(eLevels.LEVEL_TOWN + "_0_UNLOCKED"))
        {
            PlayerPrefs.SetInt(eLevels.LEVEL_TOWN + "_0_UNLOCKED", 1);
            PlayerPrefs.Save();
        }

        m_TargetPosition = m_ScrollContent.localPosition;
    }

    void Start()
    {
        for (int world = 0; world < m_Levels.Length; world++)
        {
            LevelBase levelBase = m_Levels[world];
            for (int i = 0; i < levelBase.m_ConnectionDefines.Length; i++)
            {
                int index = i;
                levelBase.m_ConnectionDefines[i].m_LevelButton.onClick.AddListener(() => LevelClicked(levelBase.m_Level, index));
            }
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void OnEnable()
    {
        EasyTouch.On_Swipe += HandleOn_Swipe;
        EasyTouch.On_TouchUp += HandleOn_TouchUp;
    }

    void OnDisable()
    {
        EasyTouch.On_Swipe -= HandleOn_Swipe;
        EasyTouch.On_TouchUp -= HandleOn_TouchUp;
    }

    public override void Show()
    {
        base.Show();
        FitLevelButton();
    }

    public bool isLevelUnlocked(eLevels level, int levelIndex)
    {
        return PlayerPrefs.GetInt(level.ToString() + "_" + levelIndex + "_UNLOCKED", 0) == 1;
    }

    /// <summary>
    /// Scrolls to the stage saved in "LevelLoad"/"LevelIndex" and puts the flag on it. Runs a
    /// frame later, so a level scene can save the new stage index right after calling this.
    /// </summary>
    public void FitLevelButton()
    {
        StopCoroutine("FitLevelButtonLate");
        StartCoroutine("FitLevelButtonLate");
    }

    IEnumerator FitLevelButtonLate()
    {
        yield return null;

        int world = PlayerPrefs.GetInt("LevelLoad", (int)eLevels.LEVEL_TOWN) - 1;
        int levelIndex = PlayerPrefs.GetInt("LevelIndex", 0);

        SetWorld(world);

        LevelBase.ConnectionDefine connection = m_Levels[world].m_ConnectionDefines[levelIndex];
        m_TargetPosition.x = -(world * m_WorldSpacing + connection.m_LevelButtonViewPosition);

        if (m_Levels[world].m_LevelSelectFlag != null)
            m_Levels[world].m_LevelSelectFlag.PlaceAt(connection.m_LevelButton.transform);

        if (m_SwipeDisabled)
            connection.m_LevelButton.interactable = true;
    }

    /// <summary>
    /// Makes the world the active one; the others show as inactive.
    /// </summary>
    void SetWorld(int world)
    {
        m_CurrentWorld = Mathf.Clamp(world, 0, m_Levels.Length - 1);
        for (int i = 0; i < m_Levels.Length; i++)
        {
            if (i == m_CurrentWorld)
                m_Levels[i].SetActive();
            else
                m_Levels[i].SetInactive();
        }
        m_TargetPosition.x = -m_CurrentWorld * m_WorldSpacing;
    }

    public void NextWorld()
    {
        if (m_CurrentWorld < m_Levels.Length - 1)
            SetWorld(m_CurrentWorld + 1);
    }

    public void PreviousWorld()
    {
        if (m_CurrentWorld > 0)
            SetWorld(m_CurrentWorld - 1);
    }

    /// <summary>
    /// One world change per touch, once it has moved m_SwipeThreshold pixels sideways; a swipe
    /// to the left shows the next world.
    /// </summary>
    void HandleOn_Swipe(Gesture gesture)
    {
        if (m_SwipeDisabled || m_SwipeDone)
            return;

        float distance = gesture.position.x - gesture.startPosition.x;
        if (Mathf.Abs(distance) < m_SwipeThreshold)
            return;

        m_SwipeDone = true;
        if (distance < 0)
            NextWorld();
        else
            PreviousWorld();
    }

    void HandleOn_TouchUp(Gesture gesture)
    {
        m_SwipeDone = false;
    }

    public void LevelClicked(eLevels level, int levelIndex)
    {
        SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK);

        PlayerPrefs.SetInt("LevelLoad", (int)level);
        PlayerPrefs.SetInt("LevelIndex", levelIndex);
        PlayerPrefs.Save();

        Time.timeScale = 1f;
        Application.LoadLevel("Loading");
    }

    void Update()
    {
        m_ScrollContent.localPosition = Vector3.Lerp(m_ScrollContent.localPosition, m_TargetPosition, Mathf.Clamp01(m_ScrollSpeed * Time.unscaledDeltaTime));
    }
}
