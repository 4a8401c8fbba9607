/*
 * Interaction unlocks switching on the assigned PlayerSwitcher, then removes this object from the
 * scene.
 */
using UnityEngine;

public class UnlockPlayer2 : MonoBehaviour, IInteractable
{
    [SerializeField]
    private PlayerSwitcher playerSwitcher;

    public void Interact()
    {
        if (playerSwitcher != null)
        {
            playerSwitcher.UnlockSwitching();
            Debug.Log("Player 2 unlocked!");
            // Removing the object only after a successful unlock leaves it interactable when
            // unassigned.
            Destroy(gameObject);
        }
        else
        {
            Debug.LogWarning("PlayerSwitcher not found in the scene.");
        }
    }
}
