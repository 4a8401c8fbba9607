/*
 * A rotary knob for a puzzle: after Interact, holding E spins it around the world up axis, and
 * releasing E ends the turn. The pointer angle, localEulerAngles.y plus offsetPuntero, is then
 * tested against a green arc that may wrap past 360. A hit asks PerillasManager to recheck every
 * knob; a miss makes it reset them all. At runtime a LineRenderer ring, colored by a gradient,
 * shows the green zone, and editor gizmos draw the same arc and the pointer.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(LineRenderer))]
public class Perillas : MonoBehaviour, IInteractable
{
    [Header("Configuración")]
    public float velocidadRotacion = 150f;

    [Header("Zona Verde")]
    [Range(0, 360)] public float anguloVerdeMin = 45f;
    [Range(0, 360)] public float anguloVerdeMax = 90f;
    public float anguloInicial = 0f;

    [Header("Calibración")]
    [Range(-180f, 180f)] public float offsetPuntero = 0f;

    [Header("Visual")]
    public float radioVisual = 0.3f;
    public float anchoLinea = 0.02f;
    public float alturaVisualOffset = 0.01f;

    private bool estaInteractuando = false;
    private PerillasManager manager;
    private LineRenderer lineRenderer;

    void Start()
    {
        manager = FindAnyObjectByType<PerillasManager>();
        lineRenderer = GetComponent<LineRenderer>();
        ConfigurarEstiloVisual();
        ResetearPosicion();
    }

    void Update()
    {
        if (!estaInteractuando) return;

        // Turns at velocidadRotacion degrees per second, and only after Interact has set the flag.
        if (Keyboard.current.eKey.isPressed) transform.Rotate(Vector3.up, velocidadRotacion * Time.deltaTime);

        if (Keyboard.current.eKey.wasReleasedThisFrame) FinalizarInteraccion();
    }

    void LateUpdate()
    {
        DibujarCirculoEstatico();
    }

    public void Interact()
    {
        estaInteractuando = true;
    }

    void FinalizarInteraccion()
    {
        estaInteractuando = false;
        if (EstaEnZonaVerde())
        {
            Debug.Log($"<color=green>CORRECTO: {gameObject.name}</color>");
            // Only this knob has passed; the manager then checks every knob and publishes the
            // result.
            manager.VerificarEstadoPerillas();
        }
        else
        {
            Debug.Log($"<color=red>FALLO: {gameObject.name}</color>");
            manager.ReiniciarTodas();
        }
    }

    public bool EstaEnZonaVerde()
    {
        float visualRotacion = transform.localEulerAngles.y + offsetPuntero;
        // The C# % operator keeps the sign, so the next line maps negatives into 0 to 360; 350
        // with an offset of 20 gives 10, and -30 gives 330.
        float anguloActual = visualRotacion % 360;
        if (anguloActual < 0) anguloActual += 360;

        // When min is larger than max, the zone wraps through 0: with min 300 and max 30, it
        // accepts 310 and 10 but not 100.
        if (anguloVerdeMin < anguloVerdeMax)
            return anguloActual >= anguloVerdeMin && anguloActual <= anguloVerdeMax;
        else
            return anguloActual >= anguloVerdeMin || anguloActual <= anguloVerdeMax;
    }

    public void ResetearPosicion()
    {
        estaInteractuando = false;
        transform.localEulerAngles = new Vector3(0, anguloInicial, 0);
    }

    void OnDrawGizmos()
    {
        DibujarZonaVerdeGizmo();
        DibujarPunteroGizmo();
    }

    void DibujarZonaVerdeGizmo()
    {
        Vector3 centro = transform.position;
        // The arc is placed in the parent's frame, not in this transform's, so it stays still
        // while the knob turns.
        Quaternion rotacionPadre = transform.parent != null ? transform.parent.rotation : Quaternion.identity;
        float pasoGizmo = 3f;

        if (anguloVerdeMin < anguloVerdeMax)
        {
            DibujarArco(centro, rotacionPadre, anguloVerdeMin, anguloVerdeMax, pasoGizmo, Color.green);
        }
        else
        {
            DibujarArco(centro, rotacionPadre, anguloVerdeMin, 360f, pasoGizmo, Color.green);
            DibujarArco(centro, rotacionPadre, 0f, anguloVerdeMax, pasoGizmo, Color.green);
        }
    }

    void DibujarArco(Vector3 centro, Quaternion rotacionBase, float anguloInicio, float anguloFin, float paso, Color color)
    {
        Gizmos.color = color;
        Vector3 puntoAnterior = Vector3.zero;
        bool esPrimerPunto = true;

        // Steps of 3 degrees from the start; the last point falls exactly on anguloFin only when
        // the span is a multiple of 3, so 45 to 95 stops at 93.
        for (float i = anguloInicio; i <= anguloFin; i += paso)
        {
            float rad = i * Mathf.Deg2Rad;
            // Sine on x and cosine on z put 0 degrees at forward and turn clockwise seen from
            // above, the same direction as a positive y rotation.
            Vector3 posLocal = new Vector3(Mathf.Sin(rad) * radioVisual, alturaVisualOffset, Mathf.Cos(rad) * radioVisual);
            Vector3 posMundo = centro + (rotacionBase * posLocal);

            if (!esPrimerPunto) Gizmos.DrawLine(puntoAnterior, posMundo);
            puntoAnterior = posMundo;
            esPrimerPunto = false;
        }
    }

    void DibujarPunteroGizmo()
    {
        Gizmos.color = Color.yellow;
        // The pointer adds offsetPuntero to the knob's rotation, the same angle that
        // EstaEnZonaVerde measures.
        Vector3 direccionVisual = (transform.rotation * Quaternion.Euler(0, offsetPuntero, 0)) * Vector3.forward;
        Gizmos.DrawRay(transform.position, direccionVisual * (radioVisual + 0.2f));
        Gizmos.DrawSphere(transform.position + direccionVisual * (radioVisual + 0.2f), 0.05f);
    }

    void ConfigurarEstiloVisual()
    {
        lineRenderer.useWorldSpace = true;
        lineRenderer.loop = true;
        lineRenderer.startWidth = anchoLinea;
        lineRenderer.endWidth = anchoLinea;
        // 61 points make 60 segments of 6 degrees each; the last point repeats the first one at
        // 360.
        lineRenderer.positionCount = 61;
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.sortingOrder = 1;
        ConfigurarGradiente();
    }

    void DibujarCirculoEstatico()
    {
        Quaternion rotacionPadre = transform.parent != null ? transform.parent.rotation : Quaternion.identity;
        Vector3 centro = transform.position;
        // With 61 positions the step is 6 degrees, so index 60 lands on 360 and closes the circle.
        float anguloPaso = 360f / (lineRenderer.positionCount - 1);

        for (int i = 0; i < lineRenderer.positionCount; i++)
        {
            float rad = Mathf.Deg2Rad * (i * anguloPaso);
            Vector3 posicionLocal = new Vector3(Mathf.Sin(rad) * radioVisual, alturaVisualOffset, Mathf.Cos(rad) * radioVisual);
            lineRenderer.SetPosition(i, centro + (rotacionPadre * posicionLocal));
        }
    }

    void ConfigurarGradiente()
    {
        // Gradient time is a fraction of the ring: a zone from 45 to 90 becomes 0.125 to 0.25.
        float min = anguloVerdeMin / 360f;
        float max = anguloVerdeMax / 360f;
        Gradient gradient = new Gradient();
        var colorKeys = new System.Collections.Generic.List<GradientColorKey>();
        colorKeys.Add(new GradientColorKey(Color.red, 0f));

        if (anguloVerdeMin < anguloVerdeMax)
        {
            // The gradient blends between keys, so the color fades from red at 0 to green at min,
            // and then back to red from max to 1.
            colorKeys.Add(new GradientColorKey(Color.green, min));
            colorKeys.Add(new GradientColorKey(Color.green, max));
        }
        else
        {
            // A wrapping zone is green at both ends of the ring, from 0 to max and from min to 1,
            // and red midway between max and min.
            colorKeys[0] = new GradientColorKey(Color.green, 0f);
            colorKeys.Add(new GradientColorKey(Color.green, max));
            // With min 300 and max 30, the keys sit at 0.083 and 0.833, and the red midpoint at
            // about 0.458.
            colorKeys.Add(new GradientColorKey(Color.red, (max + min) / 2f));
            colorKeys.Add(new GradientColorKey(Color.green, min));
        }
        // Closes the ring with the color used at 0, so both sides of the seam match.
        colorKeys.Add(new GradientColorKey(colorKeys[0].color, 1f));
        gradient.SetKeys(colorKeys.ToArray(), new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
        lineRenderer.colorGradient = gradient;
    }
}
