/*
 * Sends any collider tagged as either player that enters this trigger to the checkpoint manager
 * for respawn, and logs an error if no manager instance exists.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Player2"))
        {
            if (CheckpointManager.instance != null)
            {
                CheckpointManager.instance.RespawnPlayer(other.gameObject);

                Debug.Log($"¡Trigger activado por {other.name}! Respawneando...");
            }
            else
            {
                Debug.LogError("¡No hay CheckpointManager en escena!");
            }
        }
    }
}
