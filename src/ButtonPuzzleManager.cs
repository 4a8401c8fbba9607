/*
 * Runs a memory puzzle. On reset it plays the stored sequence of button ids as timed highlights,
 * then accepts presses and advances one step per correct id. A wrong press shows an error on every
 * button and restarts after a delay. Finishing the sequence sets the solved flag in StateManager.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonPuzzleManager : MonoBehaviour
{
    [Header("Botones")]
    public ButtonController[] buttons = new ButtonController[9];

    [Header("Secuencia de botones (4)")]
    public int[] sequence = { 0, 4, 2, 7 };

    private int currentStep = 0;
    private bool canInteract = false;

    void Start()
    {
        ResetPuzzle();
    }

    public void ButtonPressed(int buttonId)
    {
        // Presses are ignored while the sequence plays, after an error and once the puzzle is
        // solved.
        if (!canInteract) return;

        // Ids index both sequence and buttons, so each id must fit within the buttons array.
        if (buttonId == sequence[currentStep])
        {
            buttons[buttonId].SetCorrect();
            currentStep++;
            
            if (currentStep >= sequence.Length)
                SolvePuzzle();
        }
        else
        {
            TriggerError();
        }
    }

    void PlaySequence()
    {
        Sequence seq = DOTween.Sequence();

        float delay = 0.85f;
        // With four ids and a 0.85 s gap, playback lasts 3.4 s before input opens.
        foreach (int bid in sequence)
        {
            seq.AppendCallback(() => buttons[bid].TempHighlight(0.6f));
            seq.AppendInterval(delay);
        }

        seq.OnComplete(() =>
        {
            canInteract = true;
        });
    }

    void TriggerError()
    {
        canInteract = false;

        foreach (ButtonController b in buttons)
            b.SetError();

        Invoke(nameof(ResetPuzzle), 1.4f);
    }

    void SolvePuzzle()
    {
        canInteract = false;
        StateManager.Instance.SetState("PuzzleButton", true);
        Debug.Log("Completado");
    }

    void ResetPuzzle()
    {
        foreach (ButtonController b in buttons)
            b.SetOff();

        currentStep = 0;
        canInteract = false;
        PlaySequence();
    }
}
