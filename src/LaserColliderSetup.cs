/*
 * Fits a trigger BoxCollider to the segment between two transforms, placing this object at their
 * midpoint and turning it so its local z runs along the beam.
 */
using UnityEngine;

[ExecuteAlways]
[RequireComponent(typeof(BoxCollider))]
public class LaserColliderSetup : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public float thickness = 0.1f;

    BoxCollider _col;

    void Awake()
    {
        if (_col == null) _col = GetComponent<BoxCollider>();
    }
    void OnValidate()
    {
        SetupCollider();
    }

    private void SetupCollider()
    {
        // OnValidate can run while _col is still unset, and then nothing changes.
        if (!startPoint || !endPoint || !_col) return;

        Vector3 direction = endPoint.position - startPoint.position;
        float length = direction.magnitude;
        Vector3 center = (startPoint.position + endPoint.position) * 0.5f;

        transform.position = center;
        transform.rotation = Quaternion.LookRotation(direction.normalized, Vector3.up);

        // Length goes on z because LookRotation aligns local z with the direction; the center
        // stays zero because the object itself sits at the midpoint.
        _col.size = new Vector3(thickness, thickness, length);
        _col.center = Vector3.zero;
        _col.isTrigger = true;
    }
}
