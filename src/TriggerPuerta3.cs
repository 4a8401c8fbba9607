using UnityEngine;

/// <summary>
/// Door that opens only while the player is inside the trigger and the idCondicion state is true.
/// </summary>
public class TriggerPuerta3 : MonoBehaviour
{
    [Header("Configuración Puerta")]
    public Transform puerta; 
    public float velocidad = 1f;        // Más suave para que se vea elegante
    public float alturaAbierta = -1.35f;   // Altura donde queda abierta
    
    [Header("Conexión con Puzzle")]
    public string idCondicion = "PuzzlePerillas"; // ID idéntico al de la perilla
    
    // Estado interno
    private bool estaDesbloqueada = false;
    
    // Posiciones
    private Vector3 posicionInicial;
    private Vector3 posicionFinal;
    
    // Detección
    private bool jugadorEnZona = false;

    private void Start()
    {
        // Configurar referencias automáticas si no se asignó nada
        if (puerta == null) puerta = transform; 

        // Calcular posiciones
        posicionInicial = puerta.position;
        // alturaAbierta is an absolute world Y; -1.35 lowers the door to that height instead of
        // raising it.
        posicionFinal = new Vector3(posicionInicial.x, alturaAbierta, posicionInicial.z);

        // Buscar el Manager y suscribirse
        if (StateManager.Instance != null)
        {
            // 1. Preguntar estado inicial
            estaDesbloqueada = StateManager.Instance.GetState(idCondicion);
            
            // 2. Suscribirse a cambios (Para escuchar cuando se arregle la perilla)
            StateManager.Instance.OnStateChanged += ActualizarPermiso;
        }
    }

    private void OnDestroy()
    {
        if (StateManager.Instance != null)
        {
            StateManager.Instance.OnStateChanged -= ActualizarPermiso;
        }
    }

    // Este método se ejecuta solo cuando alguien cambia el estado en StateManager
    private void ActualizarPermiso(string key, bool valor)
    {
        // Si el cambio corresponde a MI ID ("PuzzlePerillas")...
        if (key == idCondicion)
        {
            estaDesbloqueada = valor;
            Debug.Log($"Puerta actualizada. Desbloqueada: {valor}");
        }
    }

    private void Update()
    {
        // LÓGICA DE MOVIMIENTO (MINIMALISTA)
        // Condición: El jugador está cerca Y el estado es desbloqueado
        if (jugadorEnZona && estaDesbloqueada)
        {
            MoverPuerta(posicionFinal);
        }
        else
        {
            MoverPuerta(posicionInicial);
        }
    }

    private void MoverPuerta(Vector3 destino)
    {
        puerta.position = Vector3.MoveTowards(puerta.position, destino, velocidad * Time.deltaTime);
    }

    // --- DETECCIÓN (OnTrigger) ---
    
    private void OnTriggerEnter(Collider other)
    {
        // Only objects tagged "Player" count; other colliders entering the trigger are ignored.
        if (other.CompareTag("Player"))
        {
            jugadorEnZona = true;
            
            // Feedback simple si intenta abrir y no puede
            if (!estaDesbloqueada)
            {
                Debug.Log("La puerta está cerrada. Resuelve el puzzle primero.");
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // A single flag is used, so exit of any Player-tagged collider clears presence.
            jugadorEnZona = false;
        }
    }
}
