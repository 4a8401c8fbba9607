/*
 * Debug component logging each jump and, every frame, the movement and mouse vectors of an
 * assigned InputHandler.
 */
using UnityEngine;

public class TestInputs : MonoBehaviour
{
    public InputHandler inputHandler;
   
    private void Awake()
    {
        inputHandler.Jump += () => {Debug.Log("Jump");};
    }
    
   

    // Update is called once per frame
    public void Update()
    {
        Debug.Log(inputHandler.InputVector);
        Debug.Log(inputHandler.MouseVector) ;
    }
}
