/*
 * Attaches no behaviour: both Unity callbacks here are left empty.
 */
using UnityEngine;

public class Battery : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
