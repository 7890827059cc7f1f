/*
 * Checks the static LivesManager on its own: taking and adding lives, the floor at zero, and that
 * the unlimited-charge pref stops a life from being taken.
 */
using UnityEngine;
using Xunit;

public class LivesTests : Fresh
{
    [Fact]
    public void LivesAreTakenAndAddedButNeverBelowZero()
    {
        int start = LivesManager.GetLives();
        LivesManager.TakeOneLife();
        Assert.Equal(start - 1, LivesManager.GetLives());
        LivesManager.AddLives(3);
        Assert.Equal(start + 2, LivesManager.GetLives());
        // Taking start + 5 lives overshoots the count, yet the result stays at 0.
        for (int i = 0; i < start + 5; i++)
            LivesManager.TakeOneLife();
        Assert.Equal(0, LivesManager.GetLives());
    }

    [Fact]
    public void UnlimitedChargeTakesNoLife()
    {
        // With CHARGE_UNLIMITED set to 1, TakeOneLife leaves the count unchanged.
        PlayerPrefs.SetInt("CHARGE_UNLIMITED", 1);
        int start = LivesManager.GetLives();
        LivesManager.TakeOneLife();
        Assert.Equal(start, LivesManager.GetLives());
    }
}
