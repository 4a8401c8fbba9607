using UnityEngine;
using Unity.Cinemachine;
using DG.Tweening;
using System;

/// <summary>
/// Swaps control between two profiles; only one profile is active at a time, and the cooldown
/// starts when the swap is requested, not when it finishes.
/// </summary>
public class PlayerSwitcher : MonoBehaviour
{
    [Header("Input Manager")]
    public InputHandler inputHandler;
    bool _isSwitching;

    public MaskEffect maskEffect;
    public AbilityUI abilityUI;

    [Header("Configuracion de Jugadores")]
    public PlayerProfile player1;
    public PlayerProfile player2;

    bool _canSwitch;
    public bool isPuzzleActive;


    // ESTADO INTERNO
    float _lastSwitchTime = -999f; 
    bool _isPlayer1Active = true; 
    /// <summary>
    /// Tracks the mask direction separately from the active player; it flips as soon as the split
    /// starts, before the callback swaps control.
    /// </summary>
    bool _isPlayer1 = true;
    public float switchCooldown = 3f;

    void Start()
    {
        if (inputHandler != null)
        {
            inputHandler.SwitchPlayer += TogglePlayers;
        }
        // Applies the initial state so player 1 starts with control and player 2 starts disabled.
        UpdateStates();
    }

    void OnDestroy()
    {
        // Siempre desuscribirse al destruir el objeto (Buenas Prácticas)
        if (inputHandler != null)
        {
            // Unsubscribing stops a destroyed switcher from receiving swap events later.
            inputHandler.SwitchPlayer -= TogglePlayers;
        }
    }

    public void UnlockSwitching()
    {
        _canSwitch = true;
        if (abilityUI != null) abilityUI.SetSwitchUnlocked(true);
    }

    void TogglePlayers()
    {
        if (isPuzzleActive) return;
        if (!_canSwitch) return;
        // Blocks a second swap while the mask transition is still running.
        if (_isSwitching) return;
        
        // Verificar Cooldown
        if (Time.time < _lastSwitchTime + switchCooldown)
        {
            return;
        }
        // The time is stamped before the transition, so a long mask animation counts toward the
        // cooldown.
        _lastSwitchTime = Time.time;
        _isSwitching = true;

        if (maskEffect != null)
        {
            // The swap and the flag reset run behind the mask once it has popped in; if the
            // callback never fires, switching stays blocked.
            maskEffect.PerformSplit(() =>
            {
                SwitchLogic();
                _isSwitching = false;
                
            }, _isPlayer1);
            _isPlayer1 = !_isPlayer1;
            return;
        }
        SwitchLogic();
        _isSwitching = false;
    }
    void SwitchLogic()
    {
        _isPlayer1Active = !_isPlayer1Active;
        UpdateStates();
     
    }
    public void UpdateStates()
    {
       
        player1.SetActive(_isPlayer1Active);
        player2.SetActive(!_isPlayer1Active);

        if (abilityUI == null) return;

        if (_isPlayer1Active)
        {
            abilityUI.ShowPlayer1();
        }
        else
        {
            abilityUI.ShowPlayer2();
        }

    }


    [System.Serializable]
    public class PlayerProfile
    {
        public Movement movement;
        public CinemachineCamera camera;
        public CinemachineBrain brain;
        public CameraInteraction interaction;
        public MonoBehaviour ability;
        public float revealDuration = 1.0f; 
        

        private Tween revealTween;

        public void SetActive(bool isActive)
        {
            // 1. Movimiento
            if (movement) movement.isControlActive = isActive;

            // 2. Cámara
            if (camera) 
            {
                // Expects brain to be set whenever camera is set. Turning the brain object off
                // hides this player's view.
                brain.gameObject.SetActive(isActive);
                if (isActive) PlayReveal();
            }

            // 3. Interacciones
            if (interaction) interaction.enabled = isActive;

            // 4. Estado Principal (Muestra u Oculta)
            if (ability) ability.enabled = isActive;
        }
        public void PlayReveal()
        {
            
            // Referencia a la cámara real de Unity para manipular el Viewport
            var cam = brain.GetComponent<Camera>();
            
            // Matar tween anterior si existe
            revealTween?.Kill(false);

            // animación del Viewport Rect (De 0 a 1)
            // De 0 a 1 lo expandes hacia los lados
            float progress = 0f;
            revealTween = DOTween.To(() => progress, x => {
                    progress = x;
                    ApplyReveal(progress, cam);
                }, 1f, revealDuration)
                .SetEase(Ease.InOutSine);
        }

        void ApplyReveal(float t, Camera cam)
        {
     
            // Calcular el ancho y posición manteniendo la pantalla centrada horizontalmente
            
                float width = Mathf.Lerp(0.001f, 1f, t); // Evitamos 0 absoluto
                float x = 0.5f - width * 0.5f; 

                cam.rect = new Rect(x, 0f, width, 1f);
                
        }

    }

}
