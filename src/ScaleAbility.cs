/*
 * Toggles the player between normal size and a small size on each Scale input, tweening the
 * transform scale and the CharacterController radius, height and center together and switching the
 * Movement speed modifier. Awake caches the starting values that every later tween returns to. A
 * coroutine runs each toggle, refusing to grow while a raycast finds an obstacle overhead and
 * otherwise blocking further toggles until cooldownDuration has passed.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ScaleAbility : MonoBehaviour
{
    [Header("Configuración Escala")]
    [SerializeField] private float scaledSize = 0.15f; 
    [SerializeField] private float animationDuration = 0.3f;
    [SerializeField] private float cooldownDuration = 2f;

    [Header("Configuración Velocidad")]
    [Tooltip("Factor de velocidad cuando es pequeño (0.3 = 30% de la velocidad normal)")]
    [SerializeField] private float smallSpeedMultiplier = 0.3f;

    // Configuración de colisiones
    [Header("Configuración Choques (NUEVO)")]
    [Tooltip("Capas que el jugador detectará como techo (Tuberías, Suelo, Paredes)")] 
    [SerializeField] private LayerMask obstacleLayer;

    [Tooltip("Margen de seguridad para detectar el techo")]
    [SerializeField] private float ceilingCheckOffset = 0.1f;

    // Referencias públicas y estado
    [Header("Referencias")]
    public CharacterController myController;
    public Movement movementScript; 
    
    private InputHandler _input;
    /// <summary>
    /// Cleared synchronously before the coroutine's first yield, so a second Scale event in the
    /// same frame is ignored.
    /// </summary>
    private bool _canScale = true;
    
    // Estado
    private Vector3 _originalScale;
    private Vector3 _originalCenter;
    private float _originalHeight;
    private float _originalRadius;
    /// <summary>
    /// Speed modifier read from Movement in Awake and restored when growing back.
    /// </summary>
    private float _normalSpeedModifier;
    private bool _isScaledDown = false;

    /// <summary>
    /// Runs before any scaling, so the values cached here are the full-size ones the grow branch
    /// tweens back to.
    /// </summary>
    private void Awake()
    {
        _input = GetComponent<InputHandler>();
        
        // Auto-asignación robusta
        if (myController == null) myController = GetComponent<CharacterController>();
        if (movementScript == null) movementScript = GetComponent<Movement>();

        // Guardar valores iniciales
        _originalScale = transform.localScale;
        
        if (myController != null)
        {
            _originalHeight = myController.height;
            _originalRadius = myController.radius;
            _originalCenter = myController.center;
        }

        if (movementScript != null)
        {
            _normalSpeedModifier = movementScript.speedModifier;
        }
    }

    private void OnEnable()
    {
        if (_input != null)
            _input.Scale += OnScalePressed;
    }

    private void OnDisable()
    {
        if (_input != null)
            _input.Scale -= OnScalePressed;
        // A cooldown stopped with the object would otherwise leave scaling locked for good.
        _canScale = true;
    }

    private void OnScalePressed()
    {
        if (!_canScale) return;
        // The coroutine first checks headroom when small: with ceilingCheckOffset 0.1 and original
        // height 2, the ray starts 0.1 above the pivot and reaches 1.9 further, up to 2.0 above
        // it, testing obstacleLayer only.
        StartCoroutine(PerformScaleSequence());
    }

    // =================================================================
    // LÓGICA PRINCIPAL.
    // =================================================================
    private IEnumerator PerformScaleSequence()
    {
        // Bloqueamos el crecimiento si estamos de-escalados y hay algo arriba.
        if (_isScaledDown)
        {
            // Definimos el punto de inicio (un poco arriba del jugador para no detectarnos a nosotros mismos)
            Vector3 rayStart = transform.position + (Vector3.up * ceilingCheckOffset);
            
            // Lanzamos el rayo hacia arriba hasta la altura original
            if (Physics.Raycast(rayStart, Vector3.up, _originalHeight - ceilingCheckOffset, obstacleLayer))
            {
                Debug.Log("🚫 No puedo crecer aquí, estoy dentro de una tubería u obstáculo.");
                yield break; // Detenemos la habilidad aquí. No se gasta el cooldown.
            }
        }
        
        // --- SI PASARON EL PUNTO ANTERIOR, PROCEDEMOS CON LA ANIMACIÓN ---
        _canScale = false;
        
        // Stops a scale tween still running on this transform without jumping it to its end, so
        // the new tween is not fought by the old one.
        transform.DOKill(false);

        if (_isScaledDown)
        {
            // --- VOLVER A NORMAL ---
            Debug.Log("Volviendo a tamaño y velocidad normal");
            
            transform.DOScale(_originalScale, animationDuration);
            DOTween.To(() => myController.radius, x => myController.radius = x, _originalRadius, animationDuration);
            DOTween.To(() => myController.height, x => myController.height = x, _originalHeight, animationDuration);
            DOTween.To(() => myController.center, x => myController.center = x, _originalCenter, animationDuration);

            if (movementScript != null)
            {
                // Speed changes at once, while size changes over animationDuration.
                movementScript.speedModifier = _normalSpeedModifier;
            }
        }
        else
        {
            // --- VOLVER A PEQUEÑO ---
            Vector3 targetScale = Vector3.one * scaledSize;
            
            Debug.Log($"Achicando y aplicando freno: {smallSpeedMultiplier}");
            
            // The small scale is absolute, Vector3.one times scaledSize, not relative to the
            // original scale, whereas collider values are relative: height 2 at 0.15 becomes 0.3.
            transform.DOScale(targetScale, animationDuration);
            DOTween.To(() => myController.radius, x => myController.radius = x, _originalRadius * scaledSize, animationDuration);
            DOTween.To(() => myController.height, x => myController.height = x, _originalHeight * scaledSize, animationDuration);
            DOTween.To(() => myController.center, x => myController.center = x, _originalCenter * scaledSize, animationDuration);

            if (movementScript != null)
            {
                movementScript.speedModifier = smallSpeedMultiplier;
            }
        }
        // Flipped as soon as the tweens start, so the gizmo and the next headroom check already
        // treat the player as small mid-animation.
        _isScaledDown = !_isScaledDown;

        // The cooldown counts from the start of the animation, so with defaults the next toggle is
        // allowed 2 seconds after the press, 1.7 after the tween ends.
        yield return new WaitForSeconds(cooldownDuration);
        _canScale = true;
    }

    private void OnDrawGizmos()
    {
        if (_isScaledDown)
        {
            Gizmos.color = Color.red; 
            // Draws the same segment that the headroom raycast tests.
            Gizmos.DrawRay(transform.position + Vector3.up * ceilingCheckOffset, Vector3.up * (_originalHeight - ceilingCheckOffset));
        }
    }
}
