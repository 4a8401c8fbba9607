/*
 * Button that opens a door by setting a StateManager flag, optionally gated by another flag. A
 * successful press starts a coroutine that sets the door flag true, waits closeDelay, then sets it
 * false. Throughout, it sets shader float properties on the button's material to show an open or
 * waiting look.
 */
using UnityEngine;
using System.Collections;

public class DoorButton : MonoBehaviour, IInteractable
{
    [Header("IDs del StateManager")]
    [Tooltip("El ID que usamos para abrir la puerta (ej: 'Puerta1')")]
    public string doorStateID = ""; 
    
    [Tooltip("Déjalo VACÍO si el botón no requiere ninguna condición especial.")]
    public string requiredStateID; 

    [Header("Configuración Visual")]
    public Material shader;
    public float closeDelay = 3f; 

    private Renderer rend;
    private Coroutine closeCoroutine;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
        SetButtonColor(false); 
    }

    public void Interact()
    {
        if (CheckCondition())
        {
            ActivateDoorSequence();
        }
        else
        {
            Debug.Log("¡Bloqueado! Falta requisito: " + requiredStateID);
        }
    }

    private bool CheckCondition()
    {
        // Si el campo está vacío, SIEMPRE deja pasar (retorna true)
        if (string.IsNullOrEmpty(requiredStateID))
        {
            // Marks the button open at once; the coroutine sets it again.
            SetButtonColor(true); 
            return true; 
        }
        
        // Both shader properties are zeroed before the check, whether or not the required flag
        // turns out to be set.
        rend.material.SetFloat("_AbiertoCerrao", 0f);
        rend.material.SetFloat("_Esperando", 0f);
        // Si tiene un ID, pregunta si está activo
        return StateManager.Instance.GetState(requiredStateID);
    }

    private void ActivateDoorSequence()
    {
        // A press while the door is open restarts the timer, so the door stays open a full
        // closeDelay after the last press.
        if (closeCoroutine != null) StopCoroutine(closeCoroutine);
        closeCoroutine = StartCoroutine(AutoCloseRoutine());
    }

    private IEnumerator AutoCloseRoutine()
    {
        StateManager.Instance.SetState(doorStateID, true);
        SetButtonColor(true);

        yield return new WaitForSeconds(closeDelay);
        StateManager.Instance.SetState(doorStateID, false);
        SetButtonColor(false);
    }

    private void SetButtonColor(bool isOpen)
    {
        if (rend != null)
        {            
            if (isOpen)
            {
                rend.material.SetFloat("_Esperando", 0f);
                rend.material.SetFloat("_AbiertoCerrao", 1f);
            }
            else
            {
                // Closing only raises the waiting property and leaves the open property at its
                // last value.
                rend.material.SetFloat("_Esperando", 1f);
            }
        }
    }
}
