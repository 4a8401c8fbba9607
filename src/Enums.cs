using UnityEngine;

//General definition file for all enums used in the project. 
//Stored in the Assets/Types/ directory. No namespaces or classes

public enum GameState
{
    MainMenu,
    Gameplay,
    Pause
}

public enum MenuType
{
    Main,
    Pause,
    Settings
}

public enum AudioType
{
    /// <summary>
    /// Master is listed next to the other channels as one more audio type.
    /// </summary>
    Master,
    Music,
    SFX
}

public enum EventsType
{
    StartGame,
    BackToMainMenu,
    Pause,
    EnableInputs,
    ShowMouseCursor
}

public enum InputType
{
    /// <summary>
    /// This is the only input kind, so any switch over it has a single case.
    /// </summary>
    PlayerInput
}
