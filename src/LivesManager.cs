using UnityEngine;

/// <summary>
/// The player's lives ("charge"), kept in PlayerPrefs under "LIVES"; the unlimited purchase sets
/// "CHARGE_UNLIMITED" and then no life is taken.
/// </summary>
public static class LivesManager
{
    public const int START_LIVES = 5;

    public static int GetLives()
    {
        return PlayerPrefs.GetInt("LIVES", START_LIVES);
    }

    public static void AddLives(int lives)
    {
        SetLives(GetLives() + lives);
    }

    public static void TakeOneLife()
    {
        if (isChargeUnlimited())
            return;

        SetLives(Mathf.Max(GetLives() - 1, 0));
    }

    public static bool isChargeUnlimited()
    {
        return PlayerPrefs.GetInt("CHARGE_UNLIMITED", 0) == 1;
    }

    static void SetLives(int lives)
    {
        PlayerPrefs.SetInt("LIVES", lives);
        PlayerPrefs.Save();
    }
}
