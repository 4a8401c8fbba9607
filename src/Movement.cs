/*
 * Drives the character each frame. Input goes to a MovementComponent that handles moving and
 * jumping. While control is active, the character also turns toward the camera pivot's horizontal
 * facing. Jump input, and dash input for player one, are passed on only while control is active.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class Movement : MonoBehaviour
{
    public float speed = 5f;
    public float speedModifier = 1f;
    public float gravityIntensity = 1f;
    public float jumpForce = 2f;

    public LayerMask groundMask;
    private CharacterController _controller;

    private InputHandler _input;
    private MovementComponent _movement;

    public MaskInteract _maskInteract;

    public float rotationSmoothness = 10f;
    public Transform cameraPivot;
    public bool isControlActive;
    
    [SerializeField] private bool _isPlayer1Selected = true;

    private void Awake()
    {
        _controller = GetComponent<CharacterController>();
        _input = GetComponent<InputHandler>();

        _movement = new MovementComponent(
            _controller,
            transform,
            _isPlayer1Selected
        );

        _input.Jump += OnJump;
        
        if (_isPlayer1Selected)
        {
            _input.Dash += OnDash;
        }
        
        _input.ShowMouseCursor(false);
    }

    void Update()
    {
        // Inactive characters still get MovementUpdate every frame, with zero input.
        Vector2 moveInput = isControlActive ? _input.InputVector : Vector2.zero;
        _movement.MovementUpdate(moveInput, speed, speedModifier, gravityIntensity, groundMask, jumpForce);
        if (isControlActive)
        {
            MouseMovement();
        }
    }

    void OnJump()
    {
        if (isControlActive)
        {
            _movement.OnPressedJump();
        }
    }

    void OnDestroy()
    {
        // The same flag decides subscribing in Awake and unsubscribing here, so the Dash handlers
        // stay paired.
        _input.Jump -= OnJump;
        
        if (_isPlayer1Selected)
        {
            _input.Dash -= OnDash;
        }
    }

    void OnDash()
    {
        // Dash also needs the mask to have been picked up.
        if (isControlActive && _maskInteract._maskOn)
        {
            _movement.OnPressedDash();
        }
    }
    
    private void MouseMovement()
    {
        if (cameraPivot == null) return; 

        Vector3 camForward = cameraPivot.forward;
        // Removing the camera's pitch makes the character turn only around the vertical axis.
        // Looking straight up or down gives a zero vector, which the check below skips.
        camForward.y = 0f; 

        if (camForward != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(camForward);

            // Using rotationSmoothness × deltaTime as the Slerp factor eases toward the target: at
            // 10 and 60 fps, each frame covers about a sixth of the remaining angle.
            transform.rotation = Quaternion.Slerp(
                transform.rotation, 
                targetRotation, 
                rotationSmoothness * Time.deltaTime
            );
        }
    }
}
