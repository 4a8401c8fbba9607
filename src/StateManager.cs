using System.Collections.Generic;
using UnityEngine;
// DontDestroyOnLoad Sirve para que no se destruyan entre escenas
public class StateManager : MonoBehaviour
{
    // Componente Singleton
    public static StateManager Instance { get; private set; }
    // Base de datos de estados del juego.
    private Dictionary<string, bool> gameStates = new ();
    // Evento para que los otros scripts se puedan suscribir a este. (Observer pattern)
    public event System.Action<string, bool> OnStateChanged;
    
    /// <summary>
    /// Only the first instance survives and persists across scenes; any later copy destroys its
    /// whole GameObject.
    /// </summary>
    private void Awake()
    {
        // Comprobamos si hay otro StateManager en la escena
        // Si no hay (instance es null), ahora es la instancia oficial.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // Si ya existe otro gestor, destruimos el duplicado para no tener datos desincronizados
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Listeners fire only on a real change; writing a key's current value again raises no event.
    /// </summary>
    public void SetState(string key, bool value)
    {
        if (gameStates.ContainsKey(key))
        {
            if (gameStates[key] == value) return; // si ya tiene ese valor no hacemos nada.
            gameStates[key] = value;
        }
        else
        {
            // A new key raises the event even when its value is false.
            gameStates.Add(key, value);
        }
        
        Debug.Log($"[GameState] Estado actualizado: {key} = {value}");
        // Para evitar : NullReferenceException
        // El '?' evita invocar OnStateChanged si es nulo.
        OnStateChanged?.Invoke(key,value);
    }

    /// <summary>
    /// Unknown keys read as false, so a missing state behaves like an unsolved puzzle.
    /// </summary>
    public bool GetState(string key)
    {
        if (gameStates.ContainsKey(key))
        {
            return gameStates[key];
        }
        return false;
    }
}
