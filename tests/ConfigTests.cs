/*
 * Adds a Config component to an empty scene and checks that the shipped config is read in one
 * frame and the update event is raised. It also checks a float, a positive int and that a missing
 * key reads as 0.
 */
using UnityEngine;
using Xunit;

public class ConfigTests : Fresh
{
    [Fact]
    public void ShippedConfigIsReadAndAMissingValueIsZero()
    {
        bool updated = false;
        Config.ConfigUpdated onUpdated = () => updated = true;
        // The handler is subscribed before the component exists, so the event raised during its
        // first frame is caught; it is removed again because the event is static.
        Config.OnConfigUpdated += onUpdated;
        new GameObject("Config").AddComponent<Config>();
        Engine.Step();
        Config.OnConfigUpdated -= onUpdated;

        Assert.True(updated);
        Assert.Equal(0.3f, Config.Instance.GetFloatValue("vehicle", "Town_damagemultiplier"), 3);
        Assert.True(Config.Instance.GetIntValue("SPELL_CHAKRA", "duration") > 0);
        Assert.Equal(0, Config.Instance.GetIntValue("vehicle", "no_such_key"));
    }
}
