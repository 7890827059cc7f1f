using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds; each eSounds value has its own AudioSource in m_Sounds at the
/// enum's index.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum eSounds
    {
        SOUND_BUTTON_CLICK = 0,
        SOUND_GUN_FIRE,
        SOUND_AUTO_CRASH,
        SOUND_LEVEL_FAILED,
        LEVEL_SOUND_NONE,
        LEVEL_DRONE_FIRE,
        LEVEL_SOUND_CHAMELEON_SPIT,
        LEVEL_WING_FLAP,
        SOUND_TOTAL
    };

    public AudioSource[] m_Sounds;

    public static SoundManager Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// delay is in samples of the clip's output rate, as AudioSource.Play takes it.
    /// </summary>
    public void PlayClip(eSounds sound, ulong delay = 0)
    {
        if (sound == eSounds.LEVEL_SOUND_NONE)
            return;

        m_Sounds[(int)sound].Play(delay);
    }
}
