/*
 * Tests of the main menu, pausing, master volume, the event bus, the state store and the two
 * players. Each test starts in the MainMenu scene from SceneTest, sends typed commands through Do,
 * and checks which objects are active, where they are, Time.timeScale and the GameManager and
 * StateManager singletons. Active, Unlock and SwitchToPlayer2 wrap lookups and key sequences that
 * several tests repeat. Tests that pause the game call Pause(false) before they end so time runs
 * again.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>The main menu, pause, volume, the event bus, and the players: walking, mask, switching, scaling.</summary>
public class MenuAndPlayerTests : SceneTest
{
    /// <summary>
    /// Uses Program.FindAny rather than Find, because GameObject.Find does not return inactive
    /// objects, and these checks are often about hidden screens and cameras.
    /// </summary>
    static bool Active(string name) => Program.FindAny(name).activeInHierarchy;

    /// <summary>
    /// Walks right for 0.4 s, about 2 units at the 5 units/s that test 6 measures, and then presses
    /// e. Test 8 shows that the Unlock object is gone afterwards.
    /// </summary>
    static void Unlock() => Do("hold d 0.4", "tap e");

    static void SwitchToPlayer2()
    {
        Unlock();
        // The 1.2 s wait lets the switch finish before the caller drives Player2, which test 9
        // relies on.
        Do("tap tab", "wait 1.2");
    }

    // 1
    [Fact]
    public void MainMenu_ShowsMain_SwapsSettingsAndBack_PlayLoadsLevelKeepingGameManager_ExitQuits()
    {
        // On load only the main screen is shown.
        Assert.True(Active("MainScreen"));
        Assert.False(Active("SettingsScreen"));

        Do("click Settings");
        Assert.True(Active("SettingsScreen"));
        Assert.False(Active("MainScreen"));
        Do("click Back");
        Assert.True(Active("MainScreen"));
        Assert.False(Active("SettingsScreen"));

        // The host records the quit request in Host.QuitCalled and keeps the test process running,
        // so the test can go on to Play.
        Do("click Exit");
        Assert.True(Host.QuitCalled);

        // Kept before the scene load so that the last two asserts can show the same GameManager
        // survives into the level.
        GameManager manager = GameManager.Instance;
        StartLevel("Play");
        Assert.NotNull(Find("Player1"));
        // GameObject.Find also returns null for an inactive object, so this passes whether the
        // menu was destroyed or only hidden.
        Assert.Null(Find("MainScreen"));
        // Unity's bool conversion is false for a destroyed object, so this checks that the manager
        // was not destroyed by the load.
        Assert.True(manager);
        Assert.Same(manager, GameManager.Instance);
    }

    // 2
    [Fact]
    public void Escape_AfterPlay_ReturnsToMainMenu_WithTimeRunning()
    {
        StartLevel("Play");
        // Pausing first shows that going back to the menu both resets timeScale to 1 and clears
        // IsPaused.
        GameManager.Instance.PauseGame();
        Do("tap escape", "wait 0.1");
        Assert.Null(Find("Player1"));
        Assert.True(Active("MainScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.IsPaused);
    }

    // 3
    [Fact]
    public void PauseGame_StopsTime_PauseFalse_RestartsIt()
    {
        StartLevel();
        GameManager.Instance.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameManager.IsPaused);
        // With timeScale at 0, holding w for half a second does not move the player.
        Do("hold w 0.5");
        Assert.Equal(0f, Pos("Player1").z, 3);

        GameManager.Instance.Pause(false);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.IsPaused);
        Do("hold w 0.5");
        // 0.5 s at 5 units/s gives z = 2.5.
        Assert.Equal(2.5f, Pos("Player1").z, 1);
    }

    // 4
    [Fact]
    public void VolumeSlider_SetsMasterVolumeInDecibels_GetValueReadsItBack()
    {
        Do("click Settings", "wait 0.1", "slide Volume 0.5");
        var audio = Get<AudioManager>("SettingsScreen");
        // The mixer is a private field, so it is read through reflection to check the raw decibel
        // value.
        var mixer = (AudioMixer)typeof(AudioManager).GetField("masterMixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio);
        Assert.True(mixer.GetFloat("MasterVolume", out float db));
        // A linear 0.5 is about 20·log10(0.5) ≈ -6.02 dB.
        Assert.Equal(-6.02f, db, 2);
        // Reading the value back turns the decibels into the linear value again, 10^(-6.02/20) ≈
        // 0.5.
        Assert.Equal(0.5f, audio.GetValue(AudioType.Master), 3);
    }

    // 5
    [Fact]
    public void EventBus_PassesTriggerParameters_OnlyWhileSubscribed()
    {
        // Held in one variable so that subscribe and unsubscribe receive the same handler.
        EventManager.MethodToSubscribe pause = GameManager.Instance.Pause;
        EventManager.SubscribeToEvent(EventsType.Pause, pause);
        try
        {
            // The trigger's parameter reaches Pause, so passing true stops time.
            EventManager.TriggerEvent(EventsType.Pause, true);
            Assert.Equal(0f, Time.timeScale);
        }
        finally
        {
            // In finally, so the handler is removed even if the assert fails and later triggers
            // cannot reach it.
            EventManager.UnsubscribeToEvent(EventsType.Pause, pause);
        }
        // Once unsubscribed, a Pause false trigger no longer reaches GameManager, so time stays
        // stopped.
        EventManager.TriggerEvent(EventsType.Pause, false);
        Assert.Equal(0f, Time.timeScale);
        GameManager.Instance.Pause(false);
    }

    // 6
    [Fact]
    public void Player1_WalksWithWASD_StaysOnGround_FallsBack_JumpsOnlyFromGround()
    {
        StartLevel();
        Do("hold w 1");
        // One second at 5 units/s.
        Assert.Equal(5f, Pos("Player1").z, 1);
        // One second back returns z to 0, and 0.4 s right gives x = 2.
        Do("hold s 1", "hold d 0.4");
        Assert.Equal(0f, Pos("Player1").z, 1);
        Assert.Equal(2f, Pos("Player1").x, 1);
        // The 10 s wait shows that the player rests at y = 1 and does not sink or drift.
        Do("hold a 0.4", "wait 10");
        Assert.Equal(0f, Pos("Player1").x, 1);
        Assert.Equal(1f, Pos("Player1").y, 1);

        // Lifted to y = 4, the player falls back to ground height within 2 s.
        Find("Player1").transform.position = new Vector3(0, 4, 0);
        Do("wait 2");
        Assert.Equal(1f, Pos("Player1").y, 1);

        // The second tap comes mid-air 0.2 s later and must not raise the jump, so the peak stays
        // near 3, which is 2 above the ground.
        Do("tap space", "wait 0.2", "tap space");
        float peak = 0;
        // Samples 90 frames to catch the top of the arc, then checks that the player has landed
        // again.
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            peak = Math.Max(peak, Pos("Player1").y);
        }
        Assert.Equal(3f, peak, 0.15);
        Assert.Equal(1f, Pos("Player1").y, 1);
    }

    // 7
    [Fact]
    public void Mask_IsRecordedAndHidden_EnablesOneDashPerCooldown()
    {
        StartLevel();
        // Without the mask, left shift does not dash.
        Do("tap leftShift", "wait 0.5");
        Assert.Equal(0f, Pos("Player1").z, 2);

        // Pressing e at the start position picks up the mask, which sets the TieneMascara state
        // and removes the Mask object.
        Do("tap e");
        Assert.True(StateManager.Instance.GetState("TieneMascara"));
        Assert.Null(Find("Mask"));

        Do("tap leftShift", "wait 0.5");
        Assert.Equal(3f, Pos("Player1").z, 0.25);
        // A second dash within the cooldown leaves z at 3.
        Do("tap leftShift", "wait 0.5");
        Assert.Equal(3f, Pos("Player1").z, 0.25);

        // Enabled again with the mask on, DashAbility dashes too; its cooldown stopped with the object doesn't lock it
        GameObject player = Find("Player1");
        player.SetActive(false);
        player.SetActive(true);
        Do("wait 3", "tap leftShift", "wait 0.5");
        // Each dash after re-enabling adds 6 units, taking z from 3 to 9 and then from 9 to 15.
        Assert.Equal(9f, Pos("Player1").z, 0.5);
        player.SetActive(false);
        player.SetActive(true);
        Do("wait 4", "tap leftShift", "wait 0.5");
        Assert.Equal(15f, Pos("Player1").z, 0.5);
    }

    // 8
    [Fact]
    public void Tab_AfterUnlock_SwapsControlCamerasAndIcons_WithCooldown()
    {
        StartLevel();
        // Before the unlock, tab changes nothing and the switch icon stays hidden.
        Do("tap tab", "wait 1.2");
        Assert.True(Active("Camera1"));
        Assert.False(Active("Camera2"));
        Assert.False(Active("SwitchIcon"));

        Unlock();
        Assert.Null(Find("Unlock"));
        Do("tap tab"); // the swap waits behind the mask until it has popped in
        Assert.True(Active("Camera1"));
        Assert.False(Active("Camera2"));
        // Player2 covers 2 units in 1 s while Player1 stays at z = 0, since Unlock only moved it
        // along x.
        Do("wait 1.2", "tap tab", "wait 0.5", "hold w 1");
        Assert.Equal(2f, Pos("Player2").z, 1);
        Assert.Equal(0f, Pos("Player1").z, 2);
        Assert.True(Active("Camera2"));
        Assert.False(Active("Camera1"));
        Assert.True(Active("ScaleIcon"));
        Assert.False(Active("DashIcon"));
        Assert.True(Active("SwitchIcon"));
    }

    // 9
    [Fact]
    public void C_ShrinksAndSlowsPlayer2_GrowsBackOnlyAwayFromCeiling()
    {
        StartLevel();
        SwitchToPlayer2();
        var movement = Get<Movement>("Player2");
        // Shrinking sets Player2's height scale to 0.15 and its speed modifier to 0.3.
        Do("tap c", "wait 0.5");
        Assert.Equal(0.15f, Find("Player2").transform.localScale.y, 3);
        Assert.Equal(0.3f, movement.speedModifier, 3);
        GameObject player2 = Find("Player2");
        player2.SetActive(false); // its cooldown stops with it, and must not lock scaling
        player2.SetActive(true);

        Do("hold w 4.7");
        Assert.InRange(Pos("Player2").z, 3f, 5f);
        // At this z Player2 is still under the low ceiling, so c does not let it grow.
        Do("tap c", "wait 0.5");
        Assert.Equal(0.15f, Find("Player2").transform.localScale.y, 3);

        Do("hold w 1.5");
        Assert.True(Pos("Player2").z > 5.5f);
        // Past z = 5.5 it is clear of the ceiling, so c restores both its scale and its speed.
        Do("tap c", "wait 0.5");
        Assert.Equal(1f, Find("Player2").transform.localScale.y, 3);
        Assert.Equal(1f, movement.speedModifier, 3);
    }

    // 10
    [Fact]
    public void Diamond_DisappearsWhenTaken()
    {
        StartLevel();
        // Walks about 4 units right to the diamond, which stays in place until e is pressed.
        Do("hold d 0.8");
        Assert.NotNull(Find("Diamond"));
        Do("tap e");
        Assert.Null(Find("Diamond"));
    }

    [Fact]
    public void ScreenStack_IgnoresUnknownKey_ExitsBackOneScreen_ExitAllEmptiesIt()
    {
        var menus = Get<MenuManager>("MenuManager");
        // Pause is not one of the screens the manager holds, so bringing it changes nothing.
        menus.BringScreen(MenuType.Pause);
        Assert.True(Active("MainScreen"));

        menus.BringScreen(MenuType.Settings);
        menus.BringScreen(MenuType.Main);
        // Screens form a stack: leaving Main shows Settings, and leaving Settings shows Main
        // again.
        menus.ExitCurrentScreen();
        Assert.True(Active("SettingsScreen"));
        Assert.False(Active("MainScreen"));
        menus.ExitCurrentScreen();
        Assert.True(Active("MainScreen"));

        menus.BringScreen(MenuType.Settings);
        menus.ExitAllScreens();
        Assert.False(Active("MainScreen"));
        Assert.False(Active("SettingsScreen"));
        // Leaving when the stack is empty shows nothing and does not throw.
        menus.ExitCurrentScreen();
        Assert.False(Active("MainScreen"));
    }

    [Fact]
    public void StateManager_RaisesOnlyOnChange_UnknownKeyReadsFalse()
    {
        StartLevel();
        var states = StateManager.Instance;
        int raised = 0;
        states.OnStateChanged += (_, _) => raised++;
        states.SetState("Probe", true);
        // Setting the same value again does not raise the event.
        states.SetState("Probe", true);
        Assert.Equal(1, raised);
        states.SetState("Probe", false);
        Assert.Equal(2, raised);
        Assert.False(states.GetState("Probe"));
        // A key that was never set reads as false.
        Assert.False(states.GetState("NeverSet"));
    }

    [Fact]
    public void EventBus_TriggerWithoutHandlers_DoesNothing()
    {
        int calls = 0;
        EventManager.MethodToSubscribe count = _ => calls++;
        // Triggering with no subscribers does not throw, and neither does triggering after the
        // only handler has been removed.
        Assert.Null(Record.Exception(() => EventManager.TriggerEvent(EventsType.ShowMouseCursor, true)));
        EventManager.SubscribeToEvent(EventsType.ShowMouseCursor, count);
        EventManager.UnsubscribeToEvent(EventsType.ShowMouseCursor, count);
        Assert.Null(Record.Exception(() => EventManager.TriggerEvent(EventsType.ShowMouseCursor, true)));
        Assert.Equal(0, calls);
    }

    [Fact]
    public void EnableInputs_TakesFirstInputTypeOnly_IgnoresCallsWithoutOne()
    {
        StartLevel();
        var input = Get<InputHandler>("Player1");
        input.DisableInputs(InputType.PlayerInput);
        Do("hold w 0.2");
        Assert.Equal(0f, Pos("Player1").z, 2);

        // No argument here is an InputType (the 0 is a boxed int), so input stays off.
        input.EnableInputs("PlayerInput", 0, true);
        Do("hold w 0.2");
        Assert.Equal(0f, Pos("Player1").z, 2);

        // The first InputType argument is used and the later one is ignored; 0.2 s at 5 units/s
        // gives z = 1.
        input.EnableInputs("first", InputType.PlayerInput, (InputType)7);
        Do("hold w 0.2");
        Assert.Equal(1f, Pos("Player1").z, 1);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Pause_WithoutBool_LeavesPauseUnchanged(bool paused)
    {
        GameManager.Instance.Pause(paused);
        GameManager.Instance.Pause();
        // No argument here is a bool, so the pause state is left as it was.
        GameManager.Instance.Pause("false", 0, null);
        Assert.Equal(paused, GameManager.IsPaused);
        Assert.Equal(paused ? 0f : 1f, Time.timeScale);
        GameManager.Instance.Pause(false);
    }
}
