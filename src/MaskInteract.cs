/*
 * Pickup that records the mask in StateManager, sets the flag the dash checks read, and hides
 * itself.
 */
using UnityEngine;

public class MaskInteract : MonoBehaviour, IInteractable
{
    [SerializeField]public PlayerSwitcher playerSwitcher;
    public bool _maskOn = false;

    public void Interact()
    {
        StateManager.Instance.SetState("TieneMascara", true);
        _maskOn = true;
        gameObject.SetActive(false);
    }
}
