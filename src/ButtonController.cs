/*
 * Drives one numbered puzzle button. Interact passes its id to the puzzle manager, which calls
 * back TempHighlight, SetCorrect, SetError or SetOff. Each of these swaps the material and runs
 * DOTween scale or position tweens. SetCorrect sinks the button toward a precomputed position, and
 * SetOff brings it back to where it started.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonController : MonoBehaviour, IInteractable
{
    [Header("Configuration")]
    public int id;
    public Material numMaterial, greenMaterial, redMaterial;

    [Header("References")]
    public ButtonPuzzleManager puzzleManager;

    [Header("Button Movement")]
    public float sinkDistance = 0.09f;
    public float velocity = 0.5f;

    private Renderer rend;
    private Vector3 initialPos, finalPos;
    private float duration;

    void Awake()
    {
        rend = GetComponent<Renderer>();
        rend.material = numMaterial;

        initialPos = transform.position;
        // The pressed position is offset along world z, not along the button's own facing.
        finalPos = new Vector3(initialPos.x, initialPos.y, initialPos.z + sinkDistance);

        float distance = Mathf.Abs(sinkDistance);
        // Gives the sink tween a constant speed: 0.09 / 0.5 gives 0.18 s. Velocity must be nonzero
        // for this division.
        duration = distance / velocity;
    }

    public void Interact()
    {
        puzzleManager.ButtonPressed(id);
    }

    public void TempHighlight(float highlightDuration = 0.65f)
    {
        rend.material = greenMaterial;
        transform.DOPunchScale(Vector3.one * 0.35f, 0.45f, 6, 0.8f);
        // SetOff runs after the delay, restoring the number material and moving the button back to
        // its start position.
        Invoke(nameof(SetOff), highlightDuration);
    }

    public void SetCorrect()
    {
        rend.material = greenMaterial;
        // Earlier tweens are killed first, so the punch and the move both run.
        transform.DOKill();
        transform.DOPunchScale(Vector3.one * 0.25f, 0.35f, 4, 0.6f);
        transform.DOMove(finalPos, duration).SetEase(Ease.InOutSine);
    }

    public void SetError()
    {
        rend.material = redMaterial;
        transform.DOKill();
        transform.DOShakeScale(0.4f, 0.25f, 10, 90f);
    }

    public void SetOff()
    {
        rend.material = numMaterial;
        DOTween.Kill(transform);
        transform.DOKill();
        transform.DOMove(initialPos, 0.2f).SetEase(Ease.OutSine);
    }
}   
