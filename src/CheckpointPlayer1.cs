/*
 * Marker component for a spawn point in the first player's checkpoint list.
 */
using UnityEngine;

public class CheckpointPlayer1 : MonoBehaviour
{
}
