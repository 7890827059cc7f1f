/*
 * Exercises spells in the workshop, on the level complete screen and in play, using simulated
 * touches and clicks. Workshop loads Main Menu and opens CraftingLab. Touch sets the mouse state
 * and steps one frame, and Drag chains a click, two touches, an optional PointerEnter invoke and a
 * release into one drag onto a named slot. Loadouts are set and checked through SLOT_ PlayerPrefs
 * keys holding a spell's enum value. The static CraftingLab.m_UnlockAllSpells is cleared before
 * and after each test, since a static outlives the test instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using Spell = SpellManager.eSpells;

public class SpellTests : Played
{
    public SpellTests()
    {
        CraftingLab.m_UnlockAllSpells = false;
    }

    public override void Dispose()
    {
        CraftingLab.m_UnlockAllSpells = false;
        base.Dispose();
    }

    static T Find<T>(string name) where T : Component
    {
        // First throws when no active component has the name, so a missing object fails at the
        // lookup; inactive copies with the same name are skipped.
        return Object.FindObjectsOfType<T>().First(c => c.name == name && c.gameObject.activeInHierarchy);
    }

    static void Touch(float x, float y, bool down)
    {
        // The step after setting the mouse gives the scene one frame to read it, so consecutive
        // Touch calls fall on consecutive frames.
        Input.SetMousePosition(new Vector3(x, y, 0f));
        Input.SetMouseButton(0, down);
        Engine.Step();
    }

    static CraftingLab Workshop()
    {
        Application.LoadLevel("Main Menu");
        Engine.Run(0.5f);
        Click("WorkshopButton");
        return CraftingLab.Instance;
    }

    // Touch on the spell, drag it up, point at the slot (the scene's pointer-enter), let go.
    static void Drag(Spell spell, string slot)
    {
        Click(spell.ToString());
        // The press at y 300 and the move to y 340 make a 40 px upward drag, which lifts the spell
        // out of the list.
        Touch(640f, 300f, true);
        Touch(640f, 340f, true);
        if (slot != null)
        {
            Find<PointerEnter>(slot).m_OnEnter.Invoke();
        }
        Touch(640f, 340f, false);
    }

    [Fact]
    public void WorkshopLoadoutIsDraggedIntoAHoveredSlotSavedScrolledAndClosedBackToTheMenu()
    {
        CraftingLab lab = Workshop();
        int changed = 0;
        // OnChangedSpellPick is static, so the finally block removes this counting handler even
        // when an assert throws.
        CraftingLab.ChangedSpellPick onChanged = () => changed++;
        CraftingLab.OnChangedSpellPick += onChanged;
        try
        {
            // The debug toggle unlocks every spell button, so SPELL_SHIELD can be picked without
            // unlock flags.
            lab.m_DebugUnlockAllSpellsToggle.isOn = true;
            Assert.All(lab.m_SpellButtons, s => Assert.True(s.m_Unlocked));

            Click("SPELL_SHIELD");
            Touch(640f, 300f, true);
            Touch(640f, 340f, true);
            StoreItem item = lab.m_SpellButtons[(int)Spell.SPELL_SHIELD];
            Assert.True(item.isPicked);
            // Once picked, the icon is reparented under the red glow, and after 0.2 s every slot's
            // highlight is visible.
            Assert.Equal(lab.m_PickedRedGlow, item.m_SpellIcon.parent);
            Engine.Run(0.2f);
            Assert.All(lab.m_Slots, s => Assert.True(s.m_Highlight.color.a > 0f));

            // Scene slot names count from 1 while keys and m_Slots count from 0: Slot2 stores the
            // spell under SLOT_1 and in m_Slots[1]. The drop also fades every highlight to 0 and
            // leaves SLOT_0 unset.
            Find<PointerEnter>("Slot2").m_OnEnter.Invoke();
            Touch(640f, 340f, false);
            Assert.Equal((int)Spell.SPELL_SHIELD, PlayerPrefs.GetInt("SLOT_1"));
            Assert.Equal(Spell.SPELL_SHIELD, lab.m_Slots[1].m_Spell);
            Assert.Equal(lab.m_Slots[1].transform, item.m_SpellIcon.parent);
            Assert.All(lab.m_Slots, s => Assert.Equal(0f, s.m_Highlight.color.a));
            Assert.False(PlayerPrefs.HasKey("SLOT_0"));

            // A 200 px swipe to the left, from 900 to 700, must scroll the slot parent left by
            // more than 500 within 0.5 s.
            float x = lab.m_SpellSlotParent.localPosition.x;
            Touch(900f, 300f, true);
            Touch(700f, 300f, true);
            Touch(700f, 300f, false);
            Engine.Run(0.5f);
            Assert.True(lab.m_SpellSlotParent.localPosition.x < x - 500f);

            Click("CloseButton");
            Assert.Equal(ScreenTransitionController.eScreen.MAIN_MENU, ScreenTransitionController.Instance.m_CurrentScreen);
            Assert.Equal(1, changed);
        }
        finally
        {
            CraftingLab.OnChangedSpellPick -= onChanged;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedSlotsComeBackLockedSpellsCannotBePickedAndTakenSpellsReturnToTheList()
    {
        // Chakra is saved in slot 0 with both unlock flags and shield gets both flags; magnet gets
        // none, so magnet is the locked spell below.
        PlayerPrefs.SetInt("SLOT_0", (int)Spell.SPELL_CHAKRA);
        PlayerPrefs.SetInt("SPELL_CHAKRA_UNLOCKED", 1);
        PlayerPrefs.SetInt("SPELL_CHAKRA_WORKSHOP_UNLOCKED", 1);
        PlayerPrefs.SetInt("SPELL_SHIELD_UNLOCKED", 1);
        PlayerPrefs.SetInt("SPELL_SHIELD_WORKSHOP_UNLOCKED", 1);
        CraftingLab lab = Workshop();
        StoreItem chakra = lab.m_SpellButtons[(int)Spell.SPELL_CHAKRA];
        Assert.Equal(Spell.SPELL_CHAKRA, lab.m_Slots[0].m_Spell);
        Assert.True(chakra.isPicked);
        Assert.Equal(lab.m_Slots[0].transform, chakra.m_SpellIcon.parent);

        // Locked: neither the touch nor the drag picks it.
        Drag(Spell.SPELL_MAGNET, "Slot2");
        // The -1 default tells an absent SLOT_1 key apart from a stored spell 0.
        Assert.Equal(-1, PlayerPrefs.GetInt("SLOT_1", -1));
        Assert.False(lab.m_SpellButtons[(int)Spell.SPELL_MAGNET].isPicked);

        // Dropped on a full slot or on no slot, the spell goes back to the list.
        StoreItem shield = lab.m_SpellButtons[(int)Spell.SPELL_SHIELD];
        // Slot1 already holds chakra, so dropping shield there fails just as dropping it nowhere
        // does, and SLOT_0 keeps chakra.
        Drag(Spell.SPELL_SHIELD, "Slot1");
        Drag(Spell.SPELL_SHIELD, null);
        Assert.False(shield.isPicked);
        Assert.Equal((int)Spell.SPELL_CHAKRA, PlayerPrefs.GetInt("SLOT_0"));
        Assert.Equal(shield.transform, shield.m_SpellIcon.parent);

        // A spell in a slot is not offered again: touched and let go, then dragged to a free slot, it stays in its own.
        Drag(Spell.SPELL_CHAKRA, null);
        Drag(Spell.SPELL_CHAKRA, "Slot2");
        Assert.Equal(-1, PlayerPrefs.GetInt("SLOT_1", -1));

        // A tap on a full slot empties it and gives its spell back.
        Click("Slot1");
        Assert.Equal(-1, PlayerPrefs.GetInt("SLOT_0"));
        Assert.True(lab.m_Slots[0].isFree());
        Assert.False(chakra.isPicked);
        Assert.Equal(chakra.transform, chakra.m_SpellIcon.parent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SpellWonAtLevelCompletionRunsTheStageWorkshopsUnlockSequenceOnce()
    {
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0).MoveComplete();
        Run(2.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("SPELL_WAVE_UNLOCKED"));
        // SPELL_TOTAL is returned as the no-new-spell value, for the stage just finished and for
        // stage 1.
        Assert.Equal(Spell.SPELL_TOTAL, LevelCompletionScreen.Instance.CheckNewUnlocks(LevelSelect.eLevels.LEVEL_TOWN, 0));
        Assert.Equal(Spell.SPELL_TOTAL, LevelCompletionScreen.Instance.CheckNewUnlocks(LevelSelect.eLevels.LEVEL_TOWN, 1));

        Click("WorkshopButton");
        CraftingLab lab = CraftingLab.Instance;
        StoreItem wave = lab.m_SpellButtons[(int)Spell.SPELL_WAVE];
        Assert.True(wave.m_Unlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("SPELL_WAVE_WORKSHOP_UNLOCKED"));
        Assert.Equal(1, PlayerPrefs.GetInt("WORKSHOP_TUTORIAL"));
        // Over 2 s the unlock sequence hides the lock, returns the icon to scale 1 and scrolls the
        // slot parent so its x lies between -wave.x - 1 and 1.
        Run(2f);
        Assert.False(wave.m_Lock.activeSelf);
        Assert.Equal(Vector3.one, wave.m_SpellIcon.localScale);
        Assert.InRange(lab.m_SpellSlotParent.localPosition.x, -wave.transform.localPosition.x - 1f, 1f);
        Assert.False(lab.m_SpellButtons[(int)Spell.SPELL_CHAKRA].m_Unlocked);

        // Closing returns to LEVEL_COMPLETE, the screen the workshop was opened from.
        Click("CloseButton");
        Assert.Equal(ScreenTransitionController.eScreen.LEVEL_COMPLETE, ScreenTransitionController.Instance.m_CurrentScreen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedSlotsShowSpellButtonsAndATapCastsTheSpellThatActsThenPacksUpAfterItsDuration()
    {
        // Slots 0 and 2 are filled and slot 1 is left empty, so the middle button is hidden;
        // SpellButton1 is m_SpellButtons[0].
        PlayerPrefs.SetInt("SLOT_0", (int)Spell.SPELL_CHAKRA);
        PlayerPrefs.SetInt("SLOT_2", (int)Spell.SPELL_SHIELD);
        Game game = Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        SpellManager manager = SpellManager.Instance;
        Assert.True(Find<SpellButton>("SpellButton1").m_Base.gameObject.activeSelf);
        Assert.Equal(Spell.SPELL_CHAKRA, manager.m_SpellButtons[0].m_Spell);
        Assert.False(manager.m_SpellButtons[1].gameObject.activeSelf);
        Assert.Equal(Spell.SPELL_SHIELD, manager.m_SpellButtons[2].m_Spell);
        Assert.NotNull(manager.m_SpellButtons[2].m_Base.sprite);
        Assert.Equal(8f, manager.FindSpell(Spell.SPELL_CHAKRA).m_TargetDuration);

        Run(1f);
        // Events from the first second are cleared, so only the cast's "Spell Used" event is
        // checked.
        Analytics.Events.Clear();
        Click("SpellButton1");
        Chakra chakra = Object.FindObjectOfType<Chakra>();
        Assert.Equal(game.m_PlayerVehicle.m_AutoTop.transform, chakra.transform.parent);
        Assert.True(manager.isSpellOn(Spell.SPELL_CHAKRA));
        Assert.Equal(game.m_PlayerVehicle.transform, Camera.main.transform.parent);
        Assert.Contains(Analytics.Events, e => e.Key == "Spell Used" && (string)e.Value["Spell Name"] == "SPELL_CHAKRA");
        Assert.Equal(Color.gray, manager.m_SpellButtons[0].m_Base.color);
        // A second tap while the spell is on adds no second chakra.
        Click("SpellButton1");
        Assert.Single(Object.FindObjectsOfType<Chakra>());

        // With an 8 s duration, the chakra still exists 7.5 s after the cast and is gone at 8.1 s;
        // pack-up unparents the camera and turns the button white again.
        Run(7.5f);
        Assert.True(chakra != null);
        Assert.True(m_Kills > 0);
        Run(0.6f);
        Assert.True(chakra == null);
        Assert.False(manager.isSpellOn(Spell.SPELL_CHAKRA));
        Assert.Null(Camera.main.transform.parent);
        Assert.Equal(Color.white, manager.m_SpellButtons[0].m_Base.color);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(Spell.SPELL_WAVE)]
    [InlineData(Spell.SPELL_TRIPLE_FIRE)]
    [InlineData(Spell.SPELL_COMPANION)]
    [InlineData(Spell.SPELL_DIAMOND_GUN)]
    [InlineData(Spell.SPELL_SUCKER_GUN)]
    [InlineData(Spell.SPELL_MAGNET)]
    [InlineData(Spell.SPELL_DESPICABLE)]
    public void AttackSpellsKillWhatComesAheadWhileOn(Spell spell)
    {
        PlayerPrefs.SetInt("SLOT_0", (int)spell);
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        Run(0.5f);
        Click("SpellButton1");
        Run(5f);
        Assert.True(m_Kills > 0);
        Assert.True(SpellManager.Instance.isSpellOn(spell));
        Assert.Empty(Engine.Exceptions);

        // Packing up must leave the camera with no z rotation.
        Object.FindObjectsOfType<Spells>().First(s => s.m_SpellType == spell).PackUp();
        Assert.Equal(0f, Camera.main.transform.eulerAngles.z);
    }

    [Fact]
    public void ACompanionPackedUpDuringItsDropStaysHidden()
    {
        PlayerPrefs.SetInt("SLOT_0", (int)Spell.SPELL_COMPANION);
        Open(LevelSelect.eLevels.LEVEL_TOWN, 0);
        SpellManager.Instance.AddSpell(Spell.SPELL_COMPANION);
        Companion companion = Object.FindObjectOfType<Companion>();
        // With m_Destroy false the companion object survives PackUp, so its body and gun can be
        // checked 1.5 s after a pack-up made 0.6 s into its drop.
        companion.m_Destroy = false;
        Engine.Run(0.6f);
        companion.PackUp();
        Engine.Run(1.5f);
        Assert.False(companion.m_Body.activeSelf || companion.m_Gun.activeSelf);
    }

    [Fact]
    public void ShieldBlocksDamageUntilItPacksUpAndFixitAndHealthMachineHeal()
    {
        foreach (Spell s in new[] { Spell.SPELL_SHIELD, Spell.SPELL_TECHIES, Spell.SPELL_HEALTH_MACHINE })
        {
            // The key is the spell's enum value modulo 3, so it is SLOT_0, SLOT_1 or SLOT_2; two
            // spells with the same remainder share a key, and the later one overwrites it.
            PlayerPrefs.SetInt("SLOT_" + ((int)s % 3), (int)s);
        }
        Vehicle auto = Open(LevelSelect.eLevels.LEVEL_TOWN, 1).m_PlayerVehicle;
        SpellManager manager = SpellManager.Instance;
        Engine.Step();

        manager.AddSpell(Spell.SPELL_SHIELD);
        Engine.Step();
        Assert.True(auto.m_ShieldOn);
        // While the shield is on, a 50-point hit leaves health at 100; after PackUp the same hit
        // lowers it.
        auto.TakeDamage(50, DynamicLoader.eObjectName.O_WOOD_BLOCKADE);
        Assert.Equal(100, auto.m_Health);
        Object.FindObjectOfType<Shield>().PackUp();
        Assert.False(auto.m_ShieldOn);
        auto.TakeDamage(50, DynamicLoader.eObjectName.O_WOOD_BLOCKADE);
        Assert.True(auto.m_Health < 100);

        foreach (Spell s in new[] { Spell.SPELL_TECHIES, Spell.SPELL_HEALTH_MACHINE })
        {
            // Health is set to 40 before each heal and must be in 50..100 after 0.5 s, so each
            // spell heals at least 10 points.
            auto.m_Health = 40;
            manager.AddSpell(s);
            Engine.Run(0.5f);
            Assert.InRange(auto.m_Health, 50, 100);
            Object.FindObjectsOfType<Spells>().First(x => x.m_SpellType == s).PackUp();
        }
        Assert.Empty(Engine.Exceptions);
    }
}
