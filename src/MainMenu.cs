/*
 * Main menu that, unlike the base Menu, registers itself and becomes the front screen at Start
 * instead of hiding; its buttons start the game, open settings or quit.
 */
using UnityEngine;

public class MainMenu : Menu
{
    protected override void Start()
    {
        manager = FindAnyObjectByType<MenuManager>();
        manager.AddScreen(this, menuType);
        manager.BringScreen(menuType);
    }

    public void StartGame()
    {
        manager.ExitAllScreens();
        GameManager.Instance.StartGame();
    }

    public void SettingsButton()
    {
        //Cambio a la pantalla de settings
        manager.BringScreen(MenuType.Settings);
        
    }

    public void ExitGame()
    {
        Application.Quit();
    }
    
}
