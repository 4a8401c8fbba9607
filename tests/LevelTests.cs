/*
 * Play-mode checks of level behaviour, each driven through the shared helpers: StartLevel loads a
 * scene, Do feeds scripted input and waits, and Pos, Get and Find read objects back by name. Each
 * test then asserts on state flags, positions, camera rects or captured console output at set
 * times. The last test instead builds a detector by hand and checks its area test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 14 to 17, 19 and 20 (door button, state reactors, security camera, laser and death zone, Space, MainManu).</summary>
public class LevelTests : SceneTest
{
    /// <summary>
    /// Compares whole positions by distance, so the tolerance bounds the gap in all three axes
    /// together.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void DoorButton_OpensOnlyWithTheMask_AndClosesAfterItsDelay()
    {
        StartLevel();
        // A single press of e from this spot must not set the flag or move the door.
        Do("hold d 1.2", "tap e", "wait 1");
        Assert.False(StateManager.Instance.GetState("PuertaBoton"));
        Assert.Equal(1f, Pos("DoorB").y, 0.01f);

        Do("hold a 1.2", "tap e", "hold d 1.2", "tap e", "wait 1.5");
        Assert.True(StateManager.Instance.GetState("PuertaBoton"));
        Assert.Equal(4f, Pos("DoorB").y, 0.01f); // 3 above its start
        // The flag must still be set 2.9 s after the last tap and cleared by 3.1 s, which brackets
        // the close delay.
        Do("wait 1.4");
        Assert.True(StateManager.Instance.GetState("PuertaBoton"));
        Do("wait 0.2");
        Assert.False(StateManager.Instance.GetState("PuertaBoton"));
        Do("wait 1.6");
        Assert.Equal(1f, Pos("DoorB").y, 0.01f);
    }

    [Fact]
    public void StateReactor_ReactsAtStartAndOnEachChange_AndStopsWhenDestroyed()
    {
        StartLevel("Play");
        var old = Get<StateReactor>("DoorButtons");
        int met = 0, lost = 0;
        old.onConditionMet.AddListener(() => met++);
        old.onConditionLost.AddListener(() => lost++);
        // Setting the state from code is enough to fire the reactor; no player input is needed.
        StateManager.Instance.SetState("PuzzleButton", true);
        Do("wait 1.5");
        Assert.Equal((1, 0), (met, lost));
        Assert.Equal(4f, Pos("DoorButtons").y, 0.01f);
        StateManager.Instance.SetState("PuzzleButton", false);
        Do("wait 1.5");
        Assert.Equal((1, 1), (met, lost));
        Assert.Equal(1f, Pos("DoorButtons").y, 0.01f);

        Do("tap escape", "wait 0.1");
        Assert.NotNull(Find("MainScreen"));
        // Once the level is left, changing the state must not reach the old reactor's listeners.
        StateManager.Instance.SetState("PuzzleButton", true);
        Assert.Equal((1, 1), (met, lost));

        StartLevel("Play");
        Assert.NotSame(old, Get<StateReactor>("DoorButtons"));
        // PuzzleButton is still true from earlier, so the new reactor must raise the door without
        // any further change.
        Do("wait 1.5");
        Assert.Equal(4f, Pos("DoorButtons").y, 0.05f);
    }

    [Fact]
    public void SecurityCamera_SendsPlayer1StayingInItsConeToTheNearestCheckpoint()
    {
        StartLevel();
        Do("hold d 7.2", "wait 6");
        AssertNear(new Vector3(30, 1, 0), Pos("Player1"));
    }

    [Theory]
    [InlineData("hold s 1.2")] // the death zone
    [InlineData("hold a 1.2")] // the laser
    public void LaserAndDeathZone_SendPlayer1BackToTheNearestCheckpoint(string walk)
    {
        StartLevel();
        Do(walk, "wait 0.1");
        // Checked at 0.1 s, while the player is still away from the checkpoint, so the return is
        // not instant.
        Assert.True(Vector3.Distance(new Vector3(0, 1, 0), Pos("Player1")) > 4f);
        Do("wait 0.6");
        AssertNear(new Vector3(0, 1, 0), Pos("Player1"));
    }

    [Fact]
    public void Space_WidensTheRevealCamera_AndPartsShakesAndSnapsBackTheMagnets()
    {
        StartLevel();
        var reveal = Get<Camera>("RevealCamera");
        Transform a = Find("MagnetA").transform, b = Find("MagnetB").transform;
        Vector3 startA = a.position, startB = b.position;
        Do("tap space");
        // Straight after the tap the rect is a thin strip centred on the screen: x plus half the
        // width equals 0.5.
        Assert.True(reveal.rect.width < 0.1f, $"rect {reveal.rect}");
        Assert.Equal(0.5f, reveal.rect.x + reveal.rect.width / 2, 0.001f);
        Do("wait 1");
        Assert.Equal((0f, 0f, 1f, 1f), (reveal.rect.x, reveal.rect.y, reveal.rect.width, reveal.rect.height));

        // Each magnet is pushed 2 units outward along the line joining them, A backwards and B
        // forwards.
        Vector3 along = (startB - startA).normalized * 2f;
        AssertNear(startA - along, a.position, 0.01f);
        AssertNear(startB + along, b.position, 0.01f);
        Do("wait 1.7"); // shaking
        float offA = Vector3.Distance(startA - along, a.position), offB = Vector3.Distance(startB + along, b.position);
        // The lower bound proves they are moving; the upper bound caps the shake size.
        Assert.InRange(offA, 0.001f, 0.31f);
        Assert.InRange(offB, 0.001f, 0.31f);
        Do("wait 0.8");
        AssertNear(startA, a.position, 0.001f);
        AssertNear(startB, b.position, 0.001f);
    }

    [Fact]
    public void MainManu_SalirQuits()
    {
        Do("click Salir");
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void MainManu_JugarLoadsTheLevel_WhereTestInputsLogsJumpsAndBothInputVectors()
    {
        StartLevel("Jugar");
        Assert.Null(Find("MainScreen"));
        Assert.NotNull(Find("Player1"));
        Assert.False(Host.QuitCalled);

        var go = new GameObject("TestInputs");
        // The object stays inactive until inputHandler is set, because Unity does not run the
        // component's Awake or OnEnable until activation.
        go.SetActive(false);
        go.AddComponent<TestInputs>().inputHandler = Get<InputHandler>("Player1");
        go.SetActive(true);
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do("press d", "mouse 3 -2", "tap space");
        }
        finally
        {
            // Restored in finally so that a failing step does not leave later tests writing to the
            // StringWriter.
            Console.SetOut(console);
        }
        string[] lines = log.ToString().Split(Environment.NewLine);
        Assert.Equal(new[] { "Jump", "(1.00, 0.00)", "(3.00, -2.00)" }, lines[..3]);
        // The final empty string is what Split returns after the trailing newline.
        Assert.Equal(new[] { "(1.00, 0.00)", "(0.00, 0.00)", "" }, lines[3..]);
    }

    [Theory]
    [InlineData(0f, 3f, true)]
    [InlineData(0f, 2f, true)]
    [InlineData(1f, 4f, true)] // 14 degrees off its forward
    [InlineData(0f, 1.5f, false)] // nearer than minRange
    [InlineData(0f, 5.5f, false)] // farther than maxRange
    [InlineData(2f, 3f, false)] // 34 degrees off: outside the 45 degree arc
    [InlineData(-3f, 3f, false)]
    public void CameraDetector_IsInsideArea_TheRingWithinTheArc(float x, float z, bool inside)
    {
        var go = new GameObject("Camera");
        go.transform.position = new Vector3(10, 1.6f, 0);
        go.transform.rotation = Quaternion.Euler(0, 90, 0); // facing +X
        var detector = go.AddComponent<CameraDetector>();
        // (x, z) is given in the camera's frame: z along its forward, x to its right; height is ignored
        Vector3 point = go.transform.position + go.transform.forward * z + go.transform.right * x + Vector3.up * 3f;
        Assert.Equal(inside, detector.IsInsideArea(point));
    }
}
