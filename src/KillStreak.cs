/*
 * Tracks a kill streak and shows it on a badge. Every fifth call to AddDeath raises the streak
 * level, which runs from -1 (none) up to 2. Each level-up bounces the badge in, spawns a floating
 * "N  Kills!" score text and relabels the badge. A coroutine started in Start adds bonus points
 * every 14 seconds while a streak is active. ResetDeath drops the level back to -1 and hides the
 * badge.
 */
using UnityEngine;
using System.Collections;

public class KillStreak : MonoBehaviour
{
    /// <summary>
    /// Singleton reference: the first instance to wake claims it, and OnDestroy clears it.
    /// </summary>
    public static KillStreak Instance = null;

    public KillStreakMuththirai m_KillStreakBadge;
    public Camera m_GUICamera;
    Color m_StartColor;
    public float m_AddedPoints;
    public ScoreText m_ScoreTextPrefab;

    /// <summary>
    /// Streak level, from -1 (no streak) to 2; it also scales the timed bonus and the kill-count
    /// text.
    /// </summary>
    private int m_CurrentKillStreak = -1;

    public int iKillStreak
    {
        get { return m_CurrentKillStreak; }
    }

    int m_CurrentDeathCount;

    public float m_PointAdd = 0.1f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }



    /// <summary>
    /// Stops at once if no Game instance exists when it starts. Otherwise, every 14 s while
    /// unpaused and on a streak, it adds m_PointAdd × (level + 1): at 0.1 and level 2 that is 0.3
    /// per tick.
    /// </summary>
    IEnumerator PointCounter()
    {
        if (Game.Instance != null)
        {
            while (true)
            {
                if (Game.Instance.m_Paused == false && m_CurrentKillStreak != -1)
                {
                    m_AddedPoints += m_PointAdd * (m_CurrentKillStreak + 1);
                }
                yield return new WaitForSeconds(14);
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void AddDeath(Vector3 position)
    {
        m_CurrentDeathCount += 1;

        // Only the exact fifth death since the last reset counts as a level-up.
        if (m_CurrentDeathCount == 5)
        {
            m_CurrentKillStreak += 1;
            if (m_CurrentKillStreak > 2)
            {
                // Holds the level at its maximum of 2 and returns before any badge or text effects
                // run.
                m_CurrentKillStreak = Mathf.Clamp(m_CurrentKillStreak, -1, 2);
                return;
            }
            Vector3 startScale = Vector3.zero;
            // On the first level the badge fades in from zero scale, so the bounce below grows it
            // from nothing.
            if (m_CurrentKillStreak == 0)
            {
                m_KillStreakBadge.FadeIn();
                m_KillStreakBadge.transform.localScale = startScale;
            }


            // Stops any running tween on the badge, so a new level-up does not fight an unfinished
            // bounce.
            iTween.Stop(m_KillStreakBadge.gameObject);
            iTween.ScaleTo(m_KillStreakBadge.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeOutBounce,
                "islocal", true));

            ScoreText score = Instantiate(m_ScoreTextPrefab, m_KillStreakBadge.transform.position, Quaternion.identity);
            score.transform.parent = transform;
            string killText = "Kills!";
            // Shows the total kills so far: level 1 gives "10  Kills!".
            killText = (m_CurrentKillStreak + 1) * 5 + "  " + killText;
            score.SetText(killText);
            // The badge reads level + 2, so level 0 shows "2x" and level 2 shows "4x".
            m_KillStreakBadge.SetText((m_CurrentKillStreak + 2).ToString() + "x");
            // Restarts the five-death count for the next level.
            m_CurrentDeathCount = 0;
        }
    }


    public void ResetDeath()
    {
        // Going back to -1 also pauses the timed bonus in PointCounter.
        m_CurrentKillStreak = -1;
        m_KillStreakBadge.FadeOut();
        m_CurrentDeathCount = 0;
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(PointCounter());
        // Hides the badge until the first streak level fades it in.
        m_KillStreakBadge.FadeOut();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
