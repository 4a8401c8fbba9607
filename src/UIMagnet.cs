/*
 * Plays a sequence on two transforms on Space: they slide apart along the line between them, wait
 * staySeparatedTime, shake for shakeDuration, then snap back to the positions recorded at Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;

public class UIMagnet : MonoBehaviour
{
    public Transform objectA;
    public Transform objectB;

    public float separationDistance = 2f;
    public float separateDuration = 0.5f;
    public float staySeparatedTime = 2f;

    public float shakeDuration = 0.5f;
    public float snapDuration = 0.25f;

    Vector3 startA;
    Vector3 startB;

    void Start()
    {
        startA = objectA.position;
        startB = objectB.position;
    }

    void Update()
    {
        if (Keyboard.current.spaceKey.wasPressedThisFrame)
            UseAbility();
    }

    public void UseAbility()
    {
        Separate();
    }

    void Separate()
    {
        // If both objects share a position this direction is zero and neither moves; a press
        // mid-sequence separates from current positions, but the snap still returns to the Start
        // positions.
        Vector3 dir = (objectB.position - objectA.position).normalized;

        objectA.DOMove(objectA.position - dir * separationDistance, separateDuration)
               .SetEase(Ease.OutCubic);

        objectB.DOMove(objectB.position + dir * separationDistance, separateDuration)
               .SetEase(Ease.OutCubic)
               .OnComplete(() =>
                   DOVirtual.DelayedCall(staySeparatedTime, StartCharging));
    }

    void StartCharging()
    {
        // Arguments are strength 0.3, vibrato 10, randomness 90, no snapping, and fade out.
        objectA.DOShakePosition(shakeDuration, 0.3f, 10, 90, false, true);
        objectB.DOShakePosition(shakeDuration, 0.3f, 10, 90, false, true);

        DOVirtual.DelayedCall(shakeDuration, SnapBack);
    }

    void SnapBack()
    {
        objectA.DOMove(startA, snapDuration).SetEase(Ease.OutSine);
        objectB.DOMove(startB, snapDuration).SetEase(Ease.OutSine);
    }
}
