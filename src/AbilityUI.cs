/*
 * Toggles ability icon objects: the switch icon is shown or hidden on its own, while the dash and
 * scale icons form a pair where showing one hides the other.
 */
using UnityEngine;

public class AbilityUI : MonoBehaviour
{
    [Header("Iconos")]
    [SerializeField] private GameObject switchIcon;
    [SerializeField] private GameObject dashIcon;
    [SerializeField] private GameObject scaleIcon;

    public void SetSwitchUnlocked(bool unlocked)
    {
        switchIcon.SetActive(unlocked);
    }

    public void ShowPlayer1()
    {
        dashIcon.SetActive(true);
        scaleIcon.SetActive(false);
    }

    public void ShowPlayer2()
    {
        dashIcon.SetActive(false);
        scaleIcon.SetActive(true);
    }
}
