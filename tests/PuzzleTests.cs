/*
 * Tests of the level's puzzles: the memory button sequence, the dials and their green zones, the
 * terminal console with its batteries and final door, and the puzzle camera view. Scene tests walk
 * the player with typed commands and read the results from material names, positions, dial angles,
 * terminal text and StateManager flags that the puzzles set when solved. The console and Perillas
 * theories drive components directly: Submit writes to the input field and calls OnSubmit without
 * any key input. RingColor reads a dial's ring gradient to check which angles are drawn green.
 */
using System;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11, 12, 13 and 18 (memory buttons, dials, terminal and batteries, puzzle view) and the rules under them.</summary>
public class PuzzleTests : SceneTest
{
    static string MaterialOf(string name) => Get<Renderer>(name).material.name;
    static bool GetState(string key) => StateManager.Instance.GetState(key);
    /// <summary>
    /// The terminal's whole visible output, which the console tests compare against exact
    /// multi-line strings.
    /// </summary>
    static string Output() => Get<TextMeshProUGUI>("TerminalOutput").text;

    [Fact]
    public void MemoryButtons_PlayTheSequence_ReplayAfterAWrongPress_AndRightPressesOpenTheirDoor()
    {
        StartLevel();
        // Button0 is lit first, and after 0.8 s the sequence has moved on to Button4 while Button0
        // shows its number again.
        Assert.Equal("Green", MaterialOf("Button0"));
        Do("wait 0.8");
        Assert.Equal("Green", MaterialOf("Button4"));
        Assert.Equal("Number", MaterialOf("Button0"));

        Do("hold d 3.4", "tap e"); // Button1, after the sequence: wrong
        // A wrong press turns all nine buttons red.
        Assert.All(Enumerable.Range(0, 9), n => Assert.Equal("Red", MaterialOf("Button" + n)));
        Do("wait 1.3");
        Assert.Equal("Red", MaterialOf("Button0"));
        Do("wait 0.15");
        // The red lasts between 1.3 and 1.45 s, and then the sequence replays from Button0.
        Assert.Equal("Green", MaterialOf("Button0"));
        Assert.Equal("Number", MaterialOf("Button1"));

        Do("wait 3.5", "hold a 0.2", "tap e");
        Assert.True(Find("Button0").transform.localScale.x > 1.05f); // punched
        Do("hold d 0.8", "tap e", "hold a 0.4", "tap e");
        // The right presses made so far are not the whole sequence, so the flag stays false.
        Assert.False(GetState("PuzzleButton"));
        Do("hold d 1", "tap e");
        Assert.True(GetState("PuzzleButton"));
        // The pressed Button0 stays 0.09 further in z, while Button1 does not.
        Assert.Equal(2.5f + 0.09f, Pos("Button0").z, 0.01f);
        Assert.Equal(2.5f, Pos("Button1").z, 0.01f);
        // The door has not moved yet right after solving, and it reaches y = 4 within 2 s.
        Assert.Equal(1f, Pos("DoorButtons").y, 0.1f);
        Do("wait 2");
        Assert.Equal(4f, Pos("DoorButtons").y, 0.01f);
    }

    [Fact]
    public void Dials_CountInTheGreenZone_ResetAllOutsideIt_AndOpenTheDoorWhileThePlayerIsInTheZone()
    {
        StartLevel();
        Transform dialA = Find("DialA").transform, dialB = Find("DialB").transform;
        Do("hold d 5.2", "hold e 0.45");
        // Holding e turns a dial at 150°/s, so 0.45 s gives 67.5°.
        Assert.Equal(67.5f, dialA.localEulerAngles.y, 0.5f);
        Do("hold d 0.4", "hold e 0.45"); // DialB at 67.5: outside 180-240
        Assert.Equal(0f, dialA.localEulerAngles.y, 0.5f);
        Assert.Equal(0f, dialB.localEulerAngles.y, 0.5f);
        Assert.False(GetState("PuzzlePerillas"));

        Do("hold a 0.4", "hold e 0.45", "hold d 0.4", "hold e 1.4");
        // 1.4 s at 150°/s brings DialB to 210°, inside its green zone.
        Assert.Equal(210f, dialB.localEulerAngles.y, 0.5f);
        Assert.True(GetState("PuzzlePerillas"));
        Do("wait 0.5");
        // The door stays closed 0.5 s after solving, and it only opens while the player is in the
        // door zone.
        Assert.Equal(1f, Pos("DoorDials").y, 0.01f);

        Do("hold d 0.4", "wait 1"); // into DoorZone
        float inside = Pos("DoorDials").y;
        // With the player inside the zone, the door has dropped close to 0.
        Assert.InRange(inside, -0.5f, 0.2f);
        Do("hold a 1", "wait 0.5"); // out again: back up
        Assert.True(Pos("DoorDials").y > inside + 0.5f);

        var wrapping = new GameObject("DialC").AddComponent<Perillas>(); // its zone wraps past 0
        wrapping.anguloVerdeMin = 300f;
        wrapping.anguloVerdeMax = 30f;
        Do("wait 0.1");
        // With a zone from 300° to 30°, both 330° and 10° draw green, while 165° draws red.
        Assert.Equal((0f, 1f), RingColor(wrapping, 330f));
        Assert.Equal((0f, 1f), RingColor(wrapping, 10f));
        Assert.Equal((1f, 0f), RingColor(wrapping, 165f));
    }

    /// <summary>The ring's (red, green) at an angle, blended between the gradient's keys as the line is drawn.</summary>
    static (float, float) RingColor(Perillas dial, float angle)
    {
        // The angle maps to gradient time t in [0, 1], for example 90° → 0.25, and the colour is
        // interpolated linearly between the nearest keys below and above it.
        GradientColorKey[] keys = dial.GetComponent<LineRenderer>().colorGradient.colorKeys;
        float t = angle / 360f;
        // Last and First throw if no key lies on one side of t.
        GradientColorKey a = keys.Last(k => k.time <= t), b = keys.First(k => k.time >= t);
        // When both keys are the same key, f is 0 and that key's colour is used as it is.
        float f = b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f;
        // Rounding to three decimals lets the tests compare exact pairs such as (0, 1).
        return ((float)Math.Round(Mathf.Lerp(a.color.r, b.color.r, f), 3), (float)Math.Round(Mathf.Lerp(a.color.g, b.color.g, f), 3));
    }

    [Fact]
    public void Terminal_AnswersCommands_GatesTheBatteries_AndOpensTheFinalDoor()
    {
        StartLevel("Jugar");
        // While the terminal is open, w does not move the player.
        Do("hold d 1.6", "tap e", "hold w 1");
        Assert.Equal(0f, Pos("Player1").z, 0.01f);
        Do("type help", "enter");
        Assert.Contains("Comandos disponibles", Output());
        Do("type info", "enter");
        Assert.Contains("no tiene energia", Output());
        Do("type jump", "enter");
        Assert.Contains("desconocido", Output());
        // Escape closes the terminal, and w moves the player again, 1 unit in 0.2 s.
        Do("tap escape", "hold w 0.2");
        Assert.Equal(1f, Pos("Player1").z, 0.1f);
        Do("hold s 0.2", "hold d 0.4", "tap e"); // the source, locked
        Assert.NotNull(Find("BatterySourceBattery1"));
        Assert.NotNull(Find("BatterySourceBattery2"));

        // After unlock, pressing e at the source takes Battery2 but leaves Battery1, and the
        // following presses move both batteries into their slots.
        Do("hold a 0.4", "tap e", "type unlock", "enter");
        Assert.Contains("Desloqueando", Output());
        Do("tap escape", "hold d 0.4", "tap e");
        Assert.NotNull(Find("BatterySourceBattery1"));
        Assert.Null(Find("BatterySourceBattery2"));
        Do("tap e", "hold d 0.4", "tap e", "tap e");
        Assert.Null(Find("BatterySourceBattery1"));
        Assert.NotNull(Find("BatterySlotBattery1"));
        Assert.NotNull(Find("BatterySlotBattery2"));

        // With both batteries placed and the compartments locked, open succeeds.
        Do("hold a 0.8", "tap e", "type lock", "enter");
        Assert.Contains("Bloqueando", Output());
        Assert.False(GetState("PuzzleDoorFinal"));
        Do("type open", "enter");
        Assert.Contains("La puerta ha sido abierta", Output());
        Assert.True(GetState("PuzzleDoorFinal"));
        Do("wait 0.5");
        Assert.Equal(1.09f, Pos("DoorFinal").y, 0.01f); // 0.09 above its start
    }

    [Fact]
    public void PuzzleView_SwitchesToItsCamera_HidesBothPlayers_BlocksTheSwap_AndReturns()
    {
        StartLevel();
        var switcher = Get<PlayerSwitcher>("PlayerSwitcher");
        GameObject camera1 = switcher.player1.brain.gameObject, camera2 = switcher.player2.brain.gameObject;
        var puzzleCamera = Get<CinemachineCamera>("PuzzleCamera");
        Movement p1 = Get<Movement>("Player1"), p2 = Get<Movement>("Player2");
        // Entering the puzzle view raises the puzzle camera's priority to 10, turns Player1's
        // camera off and takes control from both players.
        Do("hold d 0.4", "tap e", "hold d 2.4", "tap e");
        Assert.Equal(10, puzzleCamera.Priority);
        Assert.False(camera1.activeSelf);
        Assert.False(p1.isControlActive);
        Assert.False(p2.isControlActive);

        // Tab is refused while in the puzzle view, so Player2 gets neither control nor its camera.
        Do("tap tab", "wait 1.5");
        Assert.False(p2.isControlActive);
        Assert.False(camera2.activeSelf);

        // Leaving the view gives control back to Player1 only.
        Do("tap e");
        Assert.Equal(0, puzzleCamera.Priority);
        Assert.True(camera1.activeSelf);
        Assert.True(p1.isControlActive);
        Assert.False(p2.isControlActive);
    }

    [Theory]
    [InlineData("  HeLP  ", "> help\nComandos disponibles: info, open, lock, unlock")]
    [InlineData("FOO bar", "> foo bar\nError: Comando desconocido \"foo\"")]
    [InlineData("   ", "")]
    [InlineData("open", "> open\nNo hay suficientes baterias para abrir la puerta:\nSe requiere 2 mas.")]
    public void Console_AnswersTheTrimmedLowerCasedLine_NothingForAnEmptyOne(string typed, string printed)
    {
        StartLevel();
        Submit(typed);
        // The reply echoes the trimmed, lower-cased line after "> ". A whitespace-only line prints
        // nothing, and the input field is cleared in every case.
        Assert.Equal(printed, Output());
        Assert.Equal("", Get<ConsoleController>("Terminal").inputField.text);
    }

    [Fact]
    public void Console_KeepsTheLastEightLines_AndRefusesOpenWhileUnlocked()
    {
        StartLevel();
        // With no batteries needed, open passes the battery check and is refused only because the
        // compartments are unlocked.
        Get<ConsoleController>("Terminal").batteryNeeded = 0;
        Submit("unlock");
        Submit("open");
        Assert.EndsWith("Por favor, bloquea los compartimentos\nantes de continuar. Usar: lock", Output());
        Assert.False(GetState("PuzzleDoorFinal"));
        foreach (string word in new[] { "a1", "a2", "a3" }) Submit(word);
        string[] lines = Output().Split('\n');
        // Only the last eight lines are kept: the two-line refusal and three prompt and error
        // pairs.
        Assert.Equal(8, lines.Length);
        Assert.Equal("antes de continuar. Usar: lock", lines[1]); // "> unlock" .. "> open" dropped
        Assert.Equal("Error: Comando desconocido \"a3\"", lines[7]);
    }

    [Theory]
    [InlineData(2, "Sistema: La puerta no tiene energia, por favor,\ncoloca una bateria en su compartimento.")]
    [InlineData(0, "Sistema: La puerta tiene energia, Usar : open")]
    [InlineData(-1, "Sistema: La puerta tiene energia, Usar : open")]
    public void Console_InfoTellsWhetherTheDoorHasPower(int needed, string printed)
    {
        StartLevel();
        Get<ConsoleController>("Terminal").batteryNeeded = needed;
        Submit("info");
        Assert.Equal("> info\n" + printed, Output());
    }

    static void Submit(string text)
    {
        var console = Get<ConsoleController>("Terminal");
        console.inputField.text = text;
        console.OnSubmit();
    }

    [Theory]
    [InlineData(45f, 90f, 60f, true)]
    [InlineData(45f, 90f, 100f, false)]
    [InlineData(45f, 90f, 30f, false)]
    [InlineData(300f, 30f, 350f, true)]
    [InlineData(300f, 30f, 10f, true)]
    [InlineData(300f, 30f, 100f, false)]
    public void Perillas_EstaEnZonaVerde(float min, float max, float angle, bool inside)
    {
        var dial = new GameObject("Dial").AddComponent<Perillas>();
        dial.anguloVerdeMin = min;
        dial.anguloVerdeMax = max;
        dial.transform.localEulerAngles = new Vector3(0, angle, 0);
        Assert.Equal(inside, dial.EstaEnZonaVerde());
    }
}
