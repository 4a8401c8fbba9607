/*
 * Persistent singleton for scene flow and pause. StartGame loads the game scene and arms the
 * escape key. Escape then unpauses and returns to the main menu. Pause sets timeScale from the
 * first bool argument.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    public static GameState GameState { get; private set; }
    public static bool IsPaused { get; private set; } = false;

    private bool menuOpen;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            // Escape does nothing until StartGame has run, and it disarms after one use.
            if(!menuOpen) return;
            
            menuOpen = false;
            BackToMainMenu();
        }
    }

    public void Pause(params object[] parameters)
    {
        foreach (object o in parameters)
        {
            if (o is bool b)
            {
                // True freezes time-scaled updates with timeScale 0; false restores 1. Arguments
                // that are not bool are skipped.
                IsPaused = b;
                Time.timeScale = b ? 0 : 1;
                return;
            }
        }
    }

    private void BackToMainMenu(params object[] parameters)
    {
        Pause(false);
        SceneManager.LoadScene("MainMenu");
    }

    public void StartGame(params object[] parameters)
    {
        menuOpen = true;
        SceneManager.LoadScene("SampleScene");
    }

    public void PauseGame()
    {
        Pause(true);
    }
}
