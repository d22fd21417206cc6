/*
 * Tracks whether the pointer is over the game viewport through UI enter and exit events and
 * answers DesktopManager's click check. While the pointer is over it, it sends the tower-defense
 * manager the raw mouse position each frame, along with the enclosing window's position and size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class GameViewPort : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool mouseIsOverGameWindow = false;
    private DesktopManager desktopManager;
    private TowerDefenseManager tdManager;
    private Window gameWindow;

    private Mouse cm;

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseIsOverGameWindow = true;
        Debug.Log("mouse is over game");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseIsOverGameWindow = false;
        Debug.Log("mouse has left game");
    }

    private void Start()
    {
        cm = Mouse.current;    
    }

    private void OnEnable()
    {
        
    }
    private void Awake()
    {
        // Relies on a fixed hierarchy: the Window is the grandparent and the DesktopManager the
        // great-grandparent.
        desktopManager = transform.parent.parent.parent.gameObject.GetComponent<DesktopManager>();
        tdManager = FindObjectOfType<TowerDefenseManager>();
        gameWindow = transform.parent.parent.gameObject.GetComponent<Window>();
        if (gameWindow) Debug.Log("gamewindow in gameviewport is not null");
        else Debug.Log("gameWindow in gameviewport is null");

    }


    private void Update()
    {
        if (mouseIsOverGameWindow)
        {
            // The height is passed 30 units smaller than windowDimensions.y; the width is passed
            // unchanged.
            tdManager.SetLocalMousePosition(cm.position.ReadValue(), gameWindow.windowPosition, new Vector2(gameWindow.windowDimensions.x, gameWindow.windowDimensions.y-30f));
        }
    }

    public bool IsMouseOverGameWindow()
    {
        return mouseIsOverGameWindow;
    }
}
