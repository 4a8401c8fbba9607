/*
 * Marker component for a spawn point in the second player's checkpoint list.
 */
using UnityEngine;

public class CheckpointPlayer2 : MonoBehaviour
{
}
