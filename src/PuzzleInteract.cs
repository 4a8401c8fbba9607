/*
 * Enters a puzzle view on Interact: it hides both player objects, raises the puzzle camera's
 * priority, and subscribes ExitPuzzle to the input handler's Interact event. Exiting unsubscribes,
 * lowers the priority, and asks PlayerSwitcher to update its states. Both directions share one
 * cooldown timestamp, so the press that opened the puzzle cannot close it straight away.
 */
using Unity.Cinemachine;
using UnityEngine;

public class PuzzleInteract : MonoBehaviour, IInteractable
{
    [SerializeField]
    private PlayerSwitcher playerSwitcher;
    public CinemachineCamera puzzleCamera;
    public CinemachineCamera player1Camera;
    public CinemachineCamera player2Camera;

    private bool isPuzzleActive;
    [SerializeField] private float interactCooldown = 0.5f;
    private float nextInteractTime = 0f;

    public void Interact()
    {
        if (Time.time < nextInteractTime) return; // Esperar cooldown
        // With the default 0.5 s, an Interact at time 10 blocks both entering and exiting until
        // 10.5.
        nextInteractTime = Time.time + interactCooldown;

        if (!isPuzzleActive)
        {
            StartPuzzle();
        }
    }

    private void StartPuzzle()
    {
        isPuzzleActive = true;
        playerSwitcher.isPuzzleActive = true;
        playerSwitcher.player1.SetActive(false);
        playerSwitcher.player2.SetActive(false);
        puzzleCamera.Priority = 10;
        
        // Esperar a que el cooldown pase antes de aceptar el Interact de salida
        if (playerSwitcher.inputHandler != null)
        {
            playerSwitcher.inputHandler.Interact += ExitPuzzle;
        }
    }

    private void ExitPuzzle()
    {
        if (Time.time < nextInteractTime) return; // Esperar cooldown
        nextInteractTime = Time.time + interactCooldown;
        
        // Desuscribirse inmediatamente para evitar múltiples llamadas
        if (playerSwitcher.inputHandler != null)
        {
            playerSwitcher.inputHandler.Interact -= ExitPuzzle;
        }
        
        playerSwitcher.UpdateStates();
        // Dropping to 0 lets a Cinemachine camera with a higher priority become live again.
        puzzleCamera.Priority = 0;
        isPuzzleActive = false;
        playerSwitcher.isPuzzleActive = false;
    }
}
