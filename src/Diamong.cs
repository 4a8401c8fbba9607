/*
 * Interacting hides its GameObject, which also takes it out of later raycasts.
 */
using UnityEngine;

public class Diamong : MonoBehaviour,IInteractable
{
    public void Interact()
    {
        gameObject.SetActive(false);
    }
}
