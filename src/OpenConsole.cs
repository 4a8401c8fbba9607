/*
 * Gives the terminal focus when the player interacts with it: player input is disabled on every
 * InputHandler found at Start, the input field is kept focused each frame, and Escape hands
 * control back. Once EndPuzzle runs, Update does nothing and player input is restored.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class OpenConsole : MonoBehaviour, IInteractable
{
    [SerializeField] private TMP_InputField _inputField;
    private bool _consoleOpen;
    private List<InputHandler> _inputHandlers;
    private bool _puzzleFinished;
    void Start()
    {
       // Handlers created after Start are not in this list, so their player input is never toggled
       // here.
       _inputHandlers = FindObjectsByType<InputHandler>(FindObjectsSortMode.InstanceID).ToList();
    }
    
    public void Interact()
    {
        if (_consoleOpen) return;
        
        foreach (var inputHandler in _inputHandlers)
            inputHandler.DisableInputs(InputType.PlayerInput);
        
        _consoleOpen = true;
    }

    void Update()
    {
        if (_puzzleFinished) return;
        if (!_consoleOpen) return;
        
        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            _consoleOpen = false;
            foreach (var inputHandler in _inputHandlers)
                inputHandler.EnableInputs(InputType.PlayerInput);
            // The field is released on close, so typing no longer reaches the terminal.
            _inputField.DeactivateInputField();
            return;
        }

        if(!_inputField.isFocused)
            _inputField.ActivateInputField();
    }

    public void EndPuzzle()
    {
        // _consoleOpen stays true here, so later Interact calls return early and the console
        // cannot be reopened.
        _puzzleFinished = true;
        
        foreach (var inputHandler in _inputHandlers)
            inputHandler.EnableInputs(InputType.PlayerInput);
        
        _inputField.DeactivateInputField();
    }
}
