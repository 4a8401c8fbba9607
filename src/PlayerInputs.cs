/*
 * Builds one input action map in code with seven actions: a WASD 2D-vector composite for Movement,
 * the mouse delta for MouseLook, and one keyboard key for each of five buttons (space, left shift,
 * C, Tab, E). The constructor adds the actions first, then FirstPlayerInputsActions looks each one
 * up by name and exposes it as a property. The struct also converts implicitly back to the map, so
 * a caller can pass it wherever an InputActionMap is expected, such as to enable every action at
 * once.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, built in code as Unity generates them from the input actions asset.
/// </summary>
public class PlayerInputs
{
    public PlayerInputs()
    {
        var map = new InputActionMap("FirstPlayerInputs");

        InputAction movement = map.AddAction("Movement", InputActionType.Value);
        movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");

        map.AddAction("MouseLook", InputActionType.Value, "<Mouse>/delta");
        map.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        map.AddAction("Dash", InputActionType.Button, "<Keyboard>/leftShift");
        map.AddAction("Scale", InputActionType.Button, "<Keyboard>/c");
        map.AddAction("SwitchPlayer", InputActionType.Button, "<Keyboard>/tab");
        map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");

        FirstPlayerInputs = new FirstPlayerInputsActions(map);
    }

    public FirstPlayerInputsActions FirstPlayerInputs { get; }

    public struct FirstPlayerInputsActions
    {
        readonly InputActionMap _map;

        internal FirstPlayerInputsActions(InputActionMap map)
        {
            _map = map;
            // FindAction gives null for a name the map lacks, so each name here must match its
            // AddAction name exactly.
            Movement = map.FindAction("Movement");
            MouseLook = map.FindAction("MouseLook");
            Jump = map.FindAction("Jump");
            Dash = map.FindAction("Dash");
            Scale = map.FindAction("Scale");
            SwitchPlayer = map.FindAction("SwitchPlayer");
            Interact = map.FindAction("Interact");
        }

        public InputAction Movement { get; }
        public InputAction MouseLook { get; }
        public InputAction Jump { get; }
        public InputAction Dash { get; }
        public InputAction Scale { get; }
        public InputAction SwitchPlayer { get; }
        public InputAction Interact { get; }

        public static implicit operator InputActionMap(FirstPlayerInputsActions actions) => actions._map;
    }
}
