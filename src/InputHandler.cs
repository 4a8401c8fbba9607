/*
 * Wraps the generated PlayerInputs actions for one player. Movement and look vectors from the
 * actions are stored in public fields for polling. Button presses are re-raised through public
 * Action fields that other components subscribe to. Action maps are kept per InputType so only one
 * is enabled at a time. Methods that take params object arrays match the shape of EventManager's
 * delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

public class InputHandler : MonoBehaviour
{
    readonly Dictionary<InputType, InputActionMap> _inputDict = new Dictionary<InputType, InputActionMap>();

    PlayerInputs _controls;
    PlayerInputs.FirstPlayerInputsActions _firstPlayerInputs;
    InputType _currentInputType;

    [HideInInspector] public Vector2 InputVector;
    [HideInInspector] public Vector2 MouseVector;
    [HideInInspector] public bool IsRunning;

    float _mouseX, _mouseY;
    public float sens;

    /// <summary>
    /// Each action starts as an empty lambda, so invoking it needs no null check even with no
    /// subscribers.
    /// </summary>
    public Action Power = () => { };
    public Action Jump = () => { };
    public Action Escape = () => { };
    public Action SwitchPlayer = () => { };
    public Action Dash = () => { };
    public Action Scale = () => { };
    public Action Interact = () => { };

    private void Awake()
    {
        _controls = new PlayerInputs();
        _firstPlayerInputs = _controls.FirstPlayerInputs;
        
        _inputDict.Add(InputType.PlayerInput, _controls.FirstPlayerInputs);


        #region Subscriptions

        // MOVE
        _firstPlayerInputs.Movement.performed += ctx => InputVector = ctx.ReadValue<Vector2>();
        // Canceled resets the vector, so releasing the stick or keys stops movement instead of
        // keeping the last value.
        _firstPlayerInputs.Movement.canceled += _ => InputVector = Vector2.zero;

        // MOUSE LOOK
        _firstPlayerInputs.MouseLook.performed += ctx => MouseVector = ctx.ReadValue<Vector2>();
        _firstPlayerInputs.MouseLook.canceled += _ => MouseVector = Vector2.zero;

        // JUMP
        _firstPlayerInputs.Jump.started += _ => Jump();
        
        _firstPlayerInputs.Dash.started += _ => Dash();
        _firstPlayerInputs.Scale.started += _ => Scale();
        _firstPlayerInputs.SwitchPlayer.started += _ => SwitchPlayer();
        _firstPlayerInputs.Interact.started += _ => Interact();

        #endregion
        
        EnableInputs(InputType.PlayerInput);
    }

    public void EnableInputs(params object[] objects)
    {
        foreach (object o in objects)
        {
            if (o is InputType type)
            {
                // Both the previous and the new type need entries in _inputDict, since the indexer
                // throws on a missing key.
                DisableInputs(_currentInputType);
                _inputDict[type].Enable();
                _currentInputType = type;
                // Only the first InputType argument is used.
                return;
            }
        }
    }

    public void ShowMouseCursor(params object[] objects)
    {
        foreach (object o in objects)
        {
            if (o is bool b)
            {
                Cursor.visible = b;
                // Showing the cursor unlocks it; hiding it locks it to the centre of the window.
                Cursor.lockState = b ? CursorLockMode.None : CursorLockMode.Locked;
            }
        }
    }

    public void DisableInputs(InputType inputType)
    {
        _inputDict[inputType].Disable();
    }

    private void OnDestroy()
    {
        // Released with the handler, so the actions stop calling into it once its scene is unloaded.
        foreach (InputActionMap map in _inputDict.Values)
            map.Disable();
    }

    public void WhenGamePauses(params object[] objects)
    {
        // Clears held values so components polling these fields see no input while paused.
        IsRunning = false;
        InputVector = Vector2.zero;
        MouseVector = Vector2.zero;
    }
}
