using UnityEngine;

/// <summary>
/// Same door motion as TriggerPuerta1, with the open state kept as a serialized switch toggled
/// through SetPuerta.
/// </summary>
public class TriggerPuerta2 : MonoBehaviour
{
   
    [Header("Configuración")]
    public float velocidad = 2f;
    public float alturaAbierta = 3f; // Cuánto sube la puerta

    [SerializeField] private bool estaAbierta; // Switch
    private Vector3 posicionInicial;
    private Vector3 posicionFinal;
    

    private void Start()
    {
        posicionInicial = transform.position;
        // alturaAbierta is an offset, so the door rises 3 units above its start by default.
        posicionFinal = new Vector3(posicionInicial.x, posicionInicial.y + alturaAbierta, posicionInicial.z);
    }

    private void Update()
    {
        Vector3 destino = estaAbierta ? posicionFinal : posicionInicial;

        transform.position = Vector3.MoveTowards(transform.position, destino, velocidad * Time.deltaTime);
    }

    public void SetPuerta(bool estado)
    {
        estaAbierta = estado;
    }
}
