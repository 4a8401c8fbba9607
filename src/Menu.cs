/*
 * Base menu screen: at Start it registers under menuType with the MenuManager and hides itself,
 * then shows or hides its GameObject with in and out animations when the manager brings or
 * releases it.
 */
using UnityEngine;

public class Menu : MonoBehaviour, IScreen
{
    
    protected MenuManager manager;  
    public MenuType menuType;
    [SerializeField] private MenuAnimationComponent[] uiAnimations;
    
    protected virtual void Start()
    {
        manager = FindAnyObjectByType<MenuManager>();
        manager.AddScreen(this, menuType);
        gameObject.SetActive(false);
    }


    public virtual void Bring()
    {
        gameObject.SetActive(true);
        foreach (var anim in uiAnimations)
        {
            anim.PlayIn();
        }
    }

    public virtual void Release()
    {
        
        foreach (var anim in uiAnimations)
        {
            anim.PlayOut();
        }
        gameObject.SetActive(false);
        
    }
}
