/*
 * Runs a text terminal for a door puzzle: a submitted line is lowercased, split on spaces and
 * dispatched by its first word to a command handler, and every reply goes through Print, which
 * keeps only the last maxLines lines on screen. The lock and unlock commands flip the compartment
 * flag and report it through the IsLocked callback. Open succeeds only while compartments are
 * locked and batteryNeeded is zero or less; it then records the PuzzleDoorFinal state and ends the
 * console puzzle.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConsoleController : MonoBehaviour
{
    [SerializeField] private int maxLines = 8;
    
    private Queue<string> _outputLines = new ();

    public TMP_InputField inputField;
    public TextMeshProUGUI outputText;
    public ScrollRect scrollRect;
    
    private Dictionary<string, Action<string[]>> commands;

    public int batteryNeeded;
    public int batteryHeld;
    private bool _compartmentLocked;
    public Action<bool> IsLocked;
    [SerializeField] private TriggerPuerta1 triggerPuerta1;
    private bool _isOpened;
    
    
    private void Awake()
    {
        // Keys are lowercase because OnSubmit lowercases input, so "OPEN" also matches; each
        // handler receives the whole split line, command word included.
        commands = new Dictionary<string, Action<string[]>>
        {
            { "open", CmdOpen },
            { "unlock", CmdUnlock },
            { "help", CmdHelp },
            { "lock", CmdLock },
            { "info", CmdInfo }
        };
    }
    
    private void Start()
    {
        // IsLocked must be assigned before Start runs, since it is invoked directly here; the
        // terminal starts with compartments locked.
        IsLocked(true);
        _compartmentLocked = true;
    }
    
    public void OnSubmit()
    {
        string input = inputField.text.Trim().ToLower();
        inputField.text = "";
        
        if (string.IsNullOrEmpty(input))
            return;

        Print($"> {input}");
        
        // Consecutive spaces yield empty entries, but parts[0] is never empty because the input
        // was trimmed and checked first.
        string[] parts = input.Split(' ');
        string command = parts[0];
        if (commands.TryGetValue(command, out var action))
        {
            action( parts );
            return;
        }
        
        Print($"Error: Comando desconocido \"{command}\"");
    }

    private void Print(string text)
    {
        var lines = text.Split('\n');
        foreach (var line in lines)
        {
            _outputLines.Enqueue(line);
        }
        
        // Example with maxLines 8: seven lines shown plus a two-line reply make nine, so the
        // oldest one is dropped.
        while (_outputLines.Count > maxLines)
        {
            _outputLines.Dequeue();
        }
        
        outputText.text = string.Join("\n", _outputLines);
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(outputText.rectTransform);
        Canvas.ForceUpdateCanvases();
        
        scrollRect.verticalNormalizedPosition = 1f;
    }
    
    private void CmdOpen(string[] args) 
    {
        if (!_compartmentLocked)
        {
            Print($"Por favor, bloquea los compartimentos\nantes de continuar. Usar: lock");
            return;
        }
        
        if (batteryNeeded > 0)
        {
            Print($"No hay suficientes baterias para abrir la puerta:\nSe requiere {batteryNeeded} mas.");
        }
        else
        {
            Print($"Sistema: La puerta ha sido abierta.");
            StateManager.Instance.SetState("PuzzleDoorFinal", true);
            FindAnyObjectByType<OpenConsole>().EndPuzzle();
        }
    }
    
    private void CmdUnlock(string[] args)
    {
        Print($"Sistema: Desloqueando compartimentos de\nenergia.");
        IsLocked(false);
        _compartmentLocked = false;
    }

    private void CmdLock(string[] args)
    {
        Print($"Sistema: Bloqueando compartimentos de energia.");
        IsLocked(true);
        _compartmentLocked = true;
    }
    
    private void CmdHelp(string[] args)
    {
        Print($"Comandos disponibles: info, open, lock, unlock");
    }

    private void CmdInfo(string[] args)
    {
        if (batteryNeeded > 0)
        {
            Print($"Sistema: La puerta no tiene energia, por favor,\ncoloca una bateria en su compartimento.");
        }
        
        if (batteryNeeded <= 0)
        {
            Print($"Sistema: La puerta tiene energia, Usar : open");
        }
    }
    
}
