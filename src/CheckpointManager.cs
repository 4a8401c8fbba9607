/*
 * Respawns either player at the checkpoint nearest to where they died. One instance is kept in a
 * static field. RespawnPlayer picks the list that matches the given player object and runs a
 * coroutine. The coroutine disables the CharacterController, waits, teleports the player to the
 * nearest checkpoint's position and rotation, and re-enables the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Collections;

public class CheckpointManager : MonoBehaviour
{
    public static CheckpointManager instance;

    [SerializeField] private float respawnDelay = 0.5f;
    [SerializeField] private GameObject player1;
    [SerializeField] private GameObject player2;
    [SerializeField] public List<CheckpointPlayer1> checkpointsP1 = new List<CheckpointPlayer1>();
    [SerializeField] public List<CheckpointPlayer2> checkpointsP2 = new List<CheckpointPlayer2>();

    void Awake()
    {
        // A second manager destroys its whole GameObject and keeps the first.
        if (instance == null) instance = this;
        else Destroy(gameObject);
    }

    public void RespawnPlayer(GameObject player)
    {
        // Unknown objects, or players whose list is empty, are ignored and not respawned.
        if (player == player1 && checkpointsP1.Count > 0)
        {
            // Iniciar corutina con retardo
            StartCoroutine(DelayedRespawn(player1, checkpointsP1, respawnDelay));
        }
        else if (player == player2 && checkpointsP2.Count > 0)
        {
            StartCoroutine(DelayedRespawn(player2, checkpointsP2, respawnDelay));
        }
    }

    /// <summary>
    /// Takes a non-generic IList so the two checkpoint lists, with different element types, can
    /// share one routine.
    /// </summary>
    IEnumerator DelayedRespawn(GameObject player, IList checkpoints, float delay)
    {
        // Desactivar temporalmente el CharacterController para evitar conflictos
        var cc = player.GetComponent<CharacterController>();
        // The controller stays off for the whole delay as well, so the player does not move while
        // waiting.
        if (cc) cc.enabled = false;

        // Esperar a que pase el retardo
        yield return new WaitForSeconds(delay);

        // Buscar el checkpoint más cercano
        Vector3 playerPos = player.transform.position;
        float closestDist = float.MaxValue;
        Transform closestCheckpoint = null;

        // A linear search by straight-line distance. On ties the earlier checkpoint in the list
        // wins, because the comparison is strict.
        foreach (MonoBehaviour ch in checkpoints)
        {
            Transform t = ch.transform;
            float dist = Vector3.Distance(playerPos, t.position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closestCheckpoint = t;
            }
        }

        // Ejecutar respawn exacto en posición y rotación del checkpoint
        if (closestCheckpoint != null)
        {
            player.transform.position = closestCheckpoint.position;
            player.transform.rotation = closestCheckpoint.rotation;

            Debug.Log($"Respawn de {player.name} en {closestCheckpoint.name}");
        }

        // Reactivar CharacterController
        if (cc != null) cc.enabled = true;
    }   
}
