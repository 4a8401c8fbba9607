/*
 * Sends any collider tagged Player that enters this trigger back to its checkpoint through
 * CheckpointManager, and tints the beam's editor gizmo with hitColor until a collider leaves.
 */
using UnityEngine;

public class LaserDetector : MonoBehaviour
{
    [SerializeField] private Transform startPoint;
    [SerializeField] private Transform endPoint;

    [SerializeField] private Color defaultColor = new Color(0f, 0.8f, 1f);
    [SerializeField] private Color hitColor = Color.red;
    [SerializeField] private Color _selectedColor = new Color(0f, 0.8f, 1f);


    // --- Lógica física (dispara al entrar el objeto al rayo) ---
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) return;
        _selectedColor = hitColor;
        CheckpointManager.instance.RespawnPlayer(other.gameObject);
    }
    private void OnTriggerExit(Collider other)
    {
        // Any exiting collider restores the default color, with no tag check.
        _selectedColor = defaultColor;
    }
    private void OnDrawGizmos()
    {
        if (!startPoint || !endPoint) return;
        Gizmos.color = _selectedColor;
        Gizmos.DrawLine(startPoint.position, endPoint.position);

        // Uses the same color at 0.2 alpha for a translucent box 0.1 thick, centered on the
        // midpoint, with its length laid along world z.
        Gizmos.color = new Color(_selectedColor.r, _selectedColor.g, _selectedColor.b, 0.2f);
        Gizmos.DrawCube(
            (startPoint.position + endPoint.position) * 0.5f,
            new Vector3(0.1f, 0.1f, (endPoint.position - startPoint.position).magnitude)
        );
       
    }
}
