using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with the example's two scenes registered.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
    }

    /// <summary>Runs typed commands as the example reads them (wait, press, tap, hold, type, enter, click, ...).</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
    }

    /// <summary>From the main menu into the level with "Jugar" (MainManu) or "Play" (GameManager.StartGame).</summary>
    protected static void StartLevel(string button = "Jugar") => Do("click " + button, "wait 0.1");

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
}
