/*
 * Widens camera camB's viewport from a thin centered vertical slit to full screen over
 * revealDuration seconds, on Space or a PlayReveal call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraSlitReveal : MonoBehaviour
{
    [SerializeField] private Camera camB;
    [SerializeField] private float revealDuration = 1f;

    private Tween revealTween;

    private void Update()
    {
        if (Keyboard.current.spaceKey.wasPressedThisFrame)
        {
            PlayReveal();
        }
            
    }
    public void PlayReveal()
    {
        // Killing the old tween makes a repeat press restart from the slit rather than run two
        // tweens on one rect.
        revealTween?.Kill();

        float revealT = 0f;

        revealTween = DOTween.To(
                () => revealT,
                x =>
                {
                    revealT = x;
                    ApplyReveal(revealT);
                },
                1f,
                revealDuration
            )
            .SetEase(Ease.InOutSine);
    }

    private void ApplyReveal(float t)
    {
        // t = 0 → angosta
        // t = 1 → pantalla completa

        float width = Mathf.Lerp(0.001f, 1f, t);
        // Keeps the strip centered: width 0.5 gives x 0.25, so the view covers 0.25 to 0.75.
        float x = 0.5f - width * 0.5f;

        camB.rect = new Rect(
            x,
            0f,
            width,
            1f
        );
    }
}
