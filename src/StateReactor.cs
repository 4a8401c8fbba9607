using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Runs inspector events when one StateManager key matches or stops matching triggerOnTrue.
/// </summary>
public class StateReactor : MonoBehaviour
{
    [Header("Configuración")]
    [Tooltip("El ID debe ser idéntico al que usas en el script del puzzle")]
    public string stateKeyID; 
    
    [Tooltip("¿Debemos reaccionar si el estado es True o False?")]
    public bool triggerOnTrue = true;

    [Header("Reacciones")]
    [Tooltip("Qué pasa cuando se CUMPLE la condición")]
    public UnityEvent onConditionMet; // Inspector -> Conectar aquí (Abrir puerta, encender luz, spawnear enemigo, etc.)
    
    [Tooltip("Qué pasa cuando se PIERDE la condición (opcional)")]
    public UnityEvent onConditionLost; // Inspector -> Conectar aquí (Cerrar puerta, apagar luz, etc.)

    private void Start()
    {
        // If the manager does not exist yet, this reactor neither applies its initial reaction nor
        // subscribes, and will miss every later change.
        if (StateManager.Instance == null) return; // Chequeo de seguridad por si el estado no está iniciado a tiempo

        // 1. Chequeo Inicial -> Leemos el estado al cargar la escena
        bool currentState = StateManager.Instance.GetState(stateKeyID);
        // Applies the current state at start, so one of the two events always fires once, even if
        // the key was never set.
        ApplyReaction(currentState);

        // 2. Suscripción -> Nos quedamos escuchando por si cambia mientras estamos vivos
        StateManager.Instance.OnStateChanged += OnGameStateChanged;
    }

    private void OnDestroy()
    {
        // Es VITAL desuscribirse al destruir este objeto para evitar errores en memoria
        if (StateManager.Instance != null)
        {
            // Without unsubscribing, the persistent manager would keep calling into this destroyed
            // object after a scene change.
            StateManager.Instance.OnStateChanged -= OnGameStateChanged;
        }
    }

    private void OnGameStateChanged(string key, bool value)
    {
        // Si el cambio es en NUESTRO estado, reaccionamos
        if (key == stateKeyID)
        {
            ApplyReaction(value);
        }
    }

    private void ApplyReaction(bool value)
    {
        // Usamos triggerOnTrue para decidir si vamos por Si o por No
        if (value == triggerOnTrue)
        {
            // With triggerOnTrue false, a false value calls onConditionMet and a true value calls
            // onConditionLost.
            onConditionMet.Invoke();
        }
        else 
        {
            onConditionLost.Invoke();
        }
    }
}
