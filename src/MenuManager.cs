/*
 * Menu screen stack keyed by MenuType, all behavior inherited from ScreenManager.
 */
using UnityEngine;

public class MenuManager : ScreenManager<MenuType>
{
  
}
