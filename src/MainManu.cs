using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainManu : MonoBehaviour
{
    public Button playButton;
    public Button credits;
    public Button quitButton;
    void Start()
    {
        if (playButton != null)
            playButton.onClick.AddListener(PlayGame);
        if (credits != null)
            credits.onClick.AddListener(CreditsOptions);
        if (quitButton != null)
            quitButton.onClick.AddListener(QuitGame);
    }
    public void PlayGame()
    {
        // The scene name must match an entry in the build settings or loading fails.
        SceneManager.LoadScene("SampleScene");
    }
    /// <summary>
    /// Wired to the credits button but does nothing yet.
    /// </summary>
    public void CreditsOptions()
    {


    }
    public void QuitGame()
    {
        // Esto es lo que cierra la aplicación cuando ya está compilada (no funciona en el editor)
        Application.Quit();
    }
}
