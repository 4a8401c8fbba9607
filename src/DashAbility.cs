/*
 * Gives the character a timed forward dash. On the dash input it moves the CharacterController
 * along its facing every frame for the dash duration. It widens the Cinemachine camera's field of
 * view while dashing, eases it back afterwards, then waits out a cooldown. Two flags gate the
 * dash, and IsDashing exposes the active state to other code.
 */
using UnityEngine;
using DG.Tweening;
using Unity.Cinemachine;

public class DashAbility : MonoBehaviour
{
    [SerializeField] private float dashForce = 10f;
    [SerializeField] private float dashDuration = 0.3f;
    [SerializeField] private float dashCooldown = 3f;

    [SerializeField] private float targetFov = 70f;
    [SerializeField] private float fovSmoothTime = 0.2f;
    [SerializeField] private MaskInteract _maskInteract;
    [SerializeField] private CinemachineCamera virtualCamera;

    private CharacterController _controller;
    private InputHandler _input;
    private bool _canDash = true;
    private float _defaultFov;

    private bool _isDashing = false;
    public bool IsDashing => _isDashing;

    void Awake()
    {
        _controller = GetComponent<CharacterController>();
        _input = GetComponent<InputHandler>();

        if (virtualCamera != null)
            _defaultFov = virtualCamera.Lens.FieldOfView;
    }

    private void OnEnable()
    {
        // Dash input is wired only if the mask is already on when the component is enabled.
        // Picking up the mask later takes effect only after the component is re-enabled.
        if (_input != null && _maskInteract._maskOn)
        {
            _input.Dash += OnDashPressed;
        }
    }

    private void OnDisable()
    {
        if (_input != null)
        {
            _input.Dash -= OnDashPressed;
        }
        // A coroutine stopped mid-dash or mid-cooldown would otherwise leave IsDashing stuck true
        // and the dash locked for good.
        _isDashing = false;
        _canDash = true;
    }

    private void OnDashPressed()
    {
        AttemptDash();
    }

    private void AttemptDash()
    {
        if (!_canDash || _isDashing) return;
        StartCoroutine(DashRoutine());
    }

    private System.Collections.IEnumerator DashRoutine()
    {
        // Both flags are set before the first yield, so a second press in the same frame is
        // rejected.
        _isDashing = true;
        _canDash = false;

        if (virtualCamera != null)
        {
            DOVirtual.Float(_defaultFov, targetFov, dashDuration, (x) =>
            {
                Debug.Log($"Cambiando FOV a: {x}");

                // Lens is a struct, so it is copied, changed and assigned back for the change to
                // reach the camera.
                var lens = virtualCamera.Lens;
                lens.FieldOfView = x;
                virtualCamera.Lens = lens;
            }).SetEase(Ease.OutQuad);
        }

        float startTime = Time.time;

        while (Time.time < startTime + dashDuration)
        {
            // Scaling by deltaTime makes the distance about dashForce times dashDuration: 10 × 0.3
            // gives roughly 3 units.
            _controller.Move(transform.forward * dashForce * Time.deltaTime);
            yield return null;
        }

        // IsDashing clears as soon as the move ends, but the dash stays locked until the cooldown
        // passes.
        _isDashing = false;

        if (virtualCamera != null)
        {
            // Starts from the field of view the camera has now, not from targetFov.
            DOVirtual.Float(virtualCamera.Lens.FieldOfView, _defaultFov, fovSmoothTime, (x) =>
            {
                var lens = virtualCamera.Lens;
                lens.FieldOfView = x;
                virtualCamera.Lens = lens;
            }).SetEase(Ease.InOutSine);
        }

        yield return new WaitForSeconds(dashCooldown);
        _canDash = true;
    }
}
