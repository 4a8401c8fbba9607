using UnityEngine;

//General definition file for all interfaces used in the project. 
//Stored in the Assets/Types/ directory. No namespaces or classes

public interface IAnimationUI
{
    /// <summary>
    /// Implementers provide an entry animation, a main animation and an exit animation for UI.
    /// </summary>
    void PlayIn();
    void Play();
    void PlayOut();
}

public interface IScreen
{
    void Bring();
    void Release();
}

public interface IInteractable
{
    /// <summary>
    /// UnlockPlayer2 implements this, so interacting with it may unlock switching and destroy the
    /// pickup.
    /// </summary>
    void Interact();
}
