/*
 * Holds the set of knobs, using every knob in the scene when none are assigned. Each check
 * publishes to StateManager, under a fixed key, whether all knobs sit in their green zones.
 */
using UnityEngine;

public class PerillasManager : MonoBehaviour
{
    public Perillas[] perillas;
    public bool nivelCompletado = false;
    string ID_PUZZLE = "PuzzlePerillas";

    void Start()
    {
        if (perillas == null || perillas.Length == 0)
        {
            perillas = FindObjectsByType<Perillas>(FindObjectsSortMode.None);
        }
    }

    public void ReiniciarTodas()
    {
        Debug.Log("Reiniciando todas las perillas a posición inicial.");
        foreach (Perillas p in perillas) p.ResetearPosicion();
        // After a reset the state is sent again, so the puzzle reads as unsolved unless every
        // knob's starting angle is already green.
        VerificarEstadoPerillas();
    }

    public void VerificarEstadoPerillas()
    {
        bool todasCorrectas = true;
        foreach (Perillas p in perillas)
        {
            // Stops at the first knob outside its zone, since one miss decides the result.
            if (!p.EstaEnZonaVerde())
            {
                todasCorrectas = false;
                break;
            }
        }

        nivelCompletado = todasCorrectas;

        // --- ENVÍO AL MANAGER CENTRAL ---
        if (StateManager.Instance != null)
        {
            StateManager.Instance.SetState(ID_PUZZLE, nivelCompletado);
        }

        if (nivelCompletado)
        {
            Debug.Log("¡Perillas correctas! Señal enviada al GameStateManager.");
        }
    }
}
