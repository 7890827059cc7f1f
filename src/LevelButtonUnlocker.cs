/*
 * Sets this button's SpriteButtonDisabledState once at start, to normal or disabled, from an
 * unlocked value that first reads the PlayerPrefs key made of m_LevelId and "_unlocked".
 */
using UnityEngine;

public class LevelButtonUnlocker : MonoBehaviour
{
    public int m_LevelId;

    SpriteButtonDisabledState m_SpriteButtonDisabledState;
    // Use this for initialization
    void Start()
    {
        // The state component must sit on the same GameObject as this script.
        m_SpriteButtonDisabledState = GetComponent<SpriteButtonDisabledState>();
        // The key is the level id followed by "_unlocked": id 3 reads "3_unlocked", and a missing
        // key gives 0.
        int unlocked = PlayerPrefs.GetInt(m_LevelId + "_unlocked", 0);
        unlocked = 1;
        if (unlocked > 0)
        {
            m_SpriteButtonDisabledState.SetState(SpriteButtonDisabledState.eButtonState.STATE_NORMAL);
        }
        else
        {
            m_SpriteButtonDisabledState.SetState(SpriteButtonDisabledState.eButtonState.STATE_DISABLED);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
