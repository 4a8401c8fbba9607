/*
 * Listens for the interact input and casts a ray from the camera along its facing. If the first
 * hit on the interactable layers within range has an IInteractable component, that component gets
 * Interact called.
 */
using UnityEngine;

public class CameraInteraction : MonoBehaviour
{
    [SerializeField] private LayerMask interactableLayer;
    [SerializeField] private float rayDistance = 3f;
    
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private InputHandler inputHandler;

    private void OnEnable()
    {
        // Paired with OnDisable, so a disabled component stops receiving presses.
        if (inputHandler != null)
        {
            inputHandler.Interact += TryInteract;
        }
    }

    private void OnDisable()
    {
        if (inputHandler != null)
        {
            inputHandler.Interact -= TryInteract;
        }
    }

    private void TryInteract()
    {
        if (!enabled) return;

        if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out RaycastHit hit, rayDistance, interactableLayer))
        {
            if (hit.transform.TryGetComponent(out IInteractable interactable))
            {
                interactable.Interact();
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (cameraTransform != null)
        {
            Gizmos.color = Color.yellow;
            // Draws the same ray length the cast uses, for tuning in the editor.
            Gizmos.DrawRay(cameraTransform.position, cameraTransform.forward * rayDistance);
        }
    }
}
