/*
 * Generic screen stack: screens register once per key, BringScreen releases the current top but
 * leaves it on the stack beneath the new one, and exiting pops the top and re-brings whatever is
 * below.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScreenManager<TScreenType> : MonoBehaviour
{
    protected readonly Dictionary<TScreenType, IScreen> ScreenDict = new Dictionary<TScreenType, IScreen>();
    protected readonly Stack<IScreen> ScreenStack = new Stack<IScreen>();
    
    public virtual void BringScreen(TScreenType screen)
    {
        if (!ScreenDict.ContainsKey(screen)) return;

       
        if (ScreenStack.Count > 0)
        {
            ScreenStack.Peek().Release(); 
        }

       
        ScreenStack.Push(ScreenDict[screen]);
        ScreenStack.Peek().Bring();
    }
   
    
    public void ExitCurrentScreen()
    {
        if (ScreenStack.Count <= 0) return;

        ScreenStack.Pop().Release(); 

        if (ScreenStack.Count > 0)
        {
            ScreenStack.Peek().Bring();
        }
    }

    public void ExitAllScreens()
    {
        if (ScreenStack.Count <= 0) return;
        // ExitCurrentScreen returns at once on an empty stack, so the loop ends with the stack
        // empty; each step briefly re-brings the screen below before releasing it.
        for (int i = ScreenStack.Count, j = 0; j <= i; j++)
        {
            ExitCurrentScreen();
        }
        Debug.Log(ScreenStack.Count);
    }

    public bool AddScreen(IScreen screen, TScreenType type)
    {
        return ScreenDict.TryAdd(type, screen);
    }
 
}
