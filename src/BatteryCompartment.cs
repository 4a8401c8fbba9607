/*
 * Lets the player take batteries from, or insert them into, a compartment whose door follows a
 * ConsoleController's lock state. Awake subscribes to the controller's IsLocked event, and each
 * change rotates the door over one second and blocks Interact while locked. In take mode (onlyIn)
 * a battery object is hidden and the controller's held count rises. Otherwise a held battery is
 * spent, the first listed object is shown and dropped from the list, and the needed count falls.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BatteryCompartment : MonoBehaviour, IInteractable
{
    [SerializeField]
    bool onlyIn;

    [SerializeField]
    int batteryAvailable;

    [SerializeField]
    List<GameObject> batteryPrefabs;

    bool _canInteract;
    bool _isLocked;

    ConsoleController _controller;

    [SerializeField]
    private Transform closedRot;

    [SerializeField]
    private Transform openRot;

    [SerializeField]
    private Transform door;

    void Awake()
    {
        _controller = FindAnyObjectByType<ConsoleController>();
        _controller.IsLocked += LockDoor;
        _canInteract = true;
    }

    private void LockDoor(bool locked)
    {
        door.DORotate(locked ? closedRot.eulerAngles : openRot.eulerAngles, 1f);
        _isLocked = locked;
    }

    public void Interact()
    {
        Debug.Log("A");
        if (_isLocked)
            return;
        Debug.Log("B");
        if (!_canInteract)
            return;
        Debug.Log("C");

        if (onlyIn)
        {
            // Decrementing first makes the count index the last visible battery: 2 available hides
            // index 1, then index 0, then interaction stops.
            batteryAvailable--;
            // Hides the battery taken; the list is never shortened on this path.
            batteryPrefabs[batteryAvailable].SetActive(false);
            _controller.batteryHeld++;
            if (batteryAvailable == 0)
            {
                _canInteract = false;
            }
        }
        else
        {
            if (_controller.batteryHeld <= 0)
                return;
            _controller.batteryHeld--;
            batteryAvailable++;
            _controller.batteryNeeded--;
            var first = batteryPrefabs.First();
            first.SetActive(true);
            batteryPrefabs.Remove(first);
            if (batteryAvailable == 2)
            {
                _canInteract = false;
            }
        }
    }
}
