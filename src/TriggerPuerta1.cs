using UnityEngine;

/// <summary>
/// Slides the object to a world height while abrir is true, and back to its starting position when
/// false.
/// </summary>
public class TriggerPuerta1 : MonoBehaviour
{
    public float velocidad = 1f;
    public float alturaAbierta = 0.09f; // Cuánto sube la puerta
    
    private Vector3 posicionInicial;
    private Vector3 posicionFinal;
    
    public bool abrir;

    private void Start()
    {
        // Guardamos dónde está la puerta ahora mismo
        posicionInicial = transform.position;
        // alturaAbierta is an absolute world Y, not an offset; with 0.09 the door moves to Y =
        // 0.09 whatever its starting height.
        posicionFinal = new Vector3(posicionInicial.x, alturaAbierta, posicionInicial.z);
    }

    private void Update()
    {
        if (abrir)
        {
            // MoveTowards never overshoots, so the door stops exactly at its target.
            transform.position = Vector3.MoveTowards(transform.position, posicionFinal, velocidad * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, posicionInicial, velocidad * Time.deltaTime);
        }
    }

    public void SetPuerta(bool estado)
    {
        abrir = estado;
    }
}
