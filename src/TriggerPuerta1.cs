using UnityEngine;

/// <summary>
/// Raises the object by alturaAbierta while abrir is true, and brings it back to its starting position
/// when false.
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
        // alturaAbierta is an offset from the starting height, so by default the door rises 0.09.
        posicionFinal = new Vector3(posicionInicial.x, posicionInicial.y + alturaAbierta, posicionInicial.z);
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
