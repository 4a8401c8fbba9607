/*
 * A plain class, not a component, that drives a CharacterController from a 2D input and makes
 * separate Move calls for horizontal and vertical motion. The owner calls MovementUpdate every
 * frame and passes button presses to OnPressedJump and OnPressedDash. Those methods only set
 * flags, which the next update uses. Gravity builds up in _verticalVelocity, and a sphere check
 * under the capsule decides grounding. A dash lasts dashDuration, then must wait
 * dashCooldownDuration before it can start again.
 */
using UnityEngine;

public class MovementComponent
{
    private readonly CharacterController _controller;
    private readonly Transform _playerTransform;

    private float _gravity = -9.81f;

    private Vector3 _verticalVelocity = Vector3.zero;
    private Vector3 _horizontalVelocity = Vector3.zero;
    private bool _isJumping = false;
    private bool _isDashing = false;
    private bool _canDash = true;
    private bool _isChanging = false;
    [SerializeField] private float dashForce = 10f;
    [SerializeField] private float dashDuration = 0.3f;
    private readonly bool isDashEnabled;
    [SerializeField] private float cooldownTimer = 0.0f;
    [SerializeField] private float dashCooldownDuration = 3f;
    private float dashTimer = 0;


    public MovementComponent(CharacterController controller, Transform playerTransform, bool dashEnabled)
    {
        _controller = controller;
        _playerTransform = playerTransform;
        isDashEnabled = dashEnabled;
    }
    /// <summary>
    /// With this constructor isDashEnabled keeps its default of false, so dash presses do nothing.
    /// </summary>
    public MovementComponent(CharacterController controller, Transform playerTransform)
    {
        _controller = controller;
        _playerTransform = playerTransform;
    }

    private bool IsGrounded(LayerMask groundMask)
    {
        float halfHeight = _controller.height / 2f;
        // With height 2 and center (0,1,0), the foot is the transform position; a sphere of radius
        // 0.2 centered 0.1 lower reaches 0.3 below the foot.
        Vector3 foot =  _playerTransform.position + _controller.center + Vector3.down * halfHeight;
        float sphereOffset = _controller.height * 0.05f;
        float sphereRadius = _controller.height * 0.1f;
        
        return Physics.CheckSphere(foot + Vector3.down *sphereOffset, sphereRadius, groundMask);
    }


    public void MovementUpdate(Vector2 direction, float speed, float speedModifier, float gravityIntensity, LayerMask groundMask,float jumpForce)
    {   
            Move(direction,speed,speedModifier, gravityIntensity, groundMask,jumpForce);
    }

    void Move(Vector2 direction, float speed,float speedModifier, float gravityIntensity, LayerMask groundMask,float jumpForce)
    {
        float currentSpeed = speed * speedModifier;
        Vector3 move = new Vector3(direction.x, 0, direction.y);
        // Input y drives the player's forward axis and x drives its right axis; dash motion is
        // applied on top of this in its own Move call.
        _horizontalVelocity = ((_playerTransform.forward * move.z) + (_playerTransform.right * direction.x)) * currentSpeed;
        if (isDashEnabled) { 
            Dash(dashForce, dashDuration);
            DashCooldown(dashCooldownDuration);
        }
        _controller.Move(_horizontalVelocity * Time.deltaTime);
        if (IsGrounded(groundMask)&& _verticalVelocity.y < 0 )
        {
            
            // While grounded and falling, the vertical speed is held at a small downward value
            // instead of letting gravity keep adding up.
            _verticalVelocity.y = -2.0f;

        }
        // Jump runs after the grounding reset and before gravity, so the launch speed already
        // loses one frame of gravity before the move.
        Jump(jumpForce, gravityIntensity, groundMask);
        
        _verticalVelocity.y += _gravity * Time.deltaTime * gravityIntensity;
        _controller.Move(_verticalVelocity * Time.deltaTime);
    }

    void Jump(float jumpForce, float gravityIntensity, LayerMask groundMask)
    {
        if (!_isJumping) return;

        // A press made in the air is dropped, not kept until landing.
        if (!IsGrounded(groundMask))
        {
            _isJumping = false;   // cancelar el impulso
            return;
        }

        // Uses v = sqrt(2gh) with gravity scaled by gravityIntensity, so jumpForce acts as a
        // height; jumpForce 1 at intensity 1 gives about 4.43 m/s.
        _verticalVelocity.y = Mathf.Sqrt(-2f * jumpForce * _gravity * gravityIntensity);
        _isJumping = false;
    }

    public void TryDash()
    {

        if (!_canDash || _isDashing) return;
        _isDashing = true;
        _canDash = false;
    }
    public void Dash(float dashForce, float duration)
    {
        if (!_isDashing) return;
        // dashTimer counts up frame by frame; the frame it reaches the duration ends the dash and
        // resets the timer.
        if (duration > dashTimer)
        {
            dashTimer += Time.deltaTime;
            Vector3 dashMovement = _playerTransform.forward * (dashForce * Time.deltaTime);
            _controller.Move(dashMovement);
        }else
        {
            dashTimer = 0;
            _isDashing = false;
        }
            
    }


    private void DashCooldown(float dashCooldown)
    {
        // TryDash clears _canDash as soon as a dash starts, so the cooldown counts from that
        // moment; with the defaults a new dash is allowed 3 s after the last one began.
        if (_canDash) return;

        cooldownTimer += Time.deltaTime;
        if (cooldownTimer >= dashCooldown)
        {
            cooldownTimer = 0.0f;
            _canDash = true;
        }
            
    }

    public void OnPressedDash()
    {
        if(isDashEnabled) TryDash();
    }

    public void OnPressedJump()
    {
         _isJumping = true;
    }
}
