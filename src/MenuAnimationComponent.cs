using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scales a menu screen in when it is brought, punches it, and scales it out when it is released.
/// </summary>
public class MenuAnimationComponent : MonoBehaviour, IAnimationUI
{
    [SerializeField] private float duration = 0.3f;
    [SerializeField] private float punchStrength = 0.1f;

    public void PlayIn()
    {
        // Starts from zero every time, so a screen brought again grows in the same way.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, duration).SetEase(Ease.OutBack);
    }

    public void Play()
    {
        transform.DOKill(true);
        transform.DOPunchScale(Vector3.one * punchStrength, duration);
    }

    public void PlayOut()
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, duration).SetEase(Ease.OutCubic);
    }
}
