/*
 * Base for draggable desktop windows. Awake caches the window bar, the parent DesktopManager, the
 * rect, the canvas group and the starting position. Update brings the window forward when it is
 * clicked while the pointer is over it, with hover state coming from the pointer enter and exit
 * handlers. Closing resets drag state and restores the start position. Minimizing hides the window
 * through its canvas group but leaves it active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public abstract class Window : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool hasBeenOpened;
    public MailObject[] windowTips;

    public Vector2 windowPosition;
    public Vector2 windowDimensions;
    public Vector2 originalPosition;

    protected bool cursorInRect;
    protected bool dragging;
    protected bool canChangeSize;

    protected float minWidth;
    protected float maxWidth;
    protected float minHeight;
    protected float maxHeight;

    protected Mouse cm;
    protected DesktopManager desktopManager;
    protected RectTransform window;
    protected GameObject windowBar;
    protected CanvasGroup canvasGroup;

    protected virtual void Awake()
    {
        windowBar = transform.Find("WindowBar").gameObject;
        desktopManager = GetComponentInParent<DesktopManager>();
        window = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        // Closing the window returns it to this position.
        originalPosition = transform.position;
    }

    protected virtual void Start()
    {
        cm = Mouse.current;
    }

    protected virtual void Update()
    {
        if (cm.leftButton.wasPressedThisFrame && cursorInRect)
        {
            BringWindowToFront();
        }

        // Refreshed every frame so other windows can read the latest position.
        windowPosition = transform.position;
    }

    public virtual void CloseWindow()
    {
        if (windowBar)
        {
            windowBar.GetComponentInChildren<DragWindow>().ResetBools();
        }
        else
        {
            Debug.LogWarning("windowbar is null");
        }

        transform.position = originalPosition;
    }

    public virtual void MinimizeWindow()
    {
        if (windowBar)
        {
            windowBar.GetComponentInChildren<DragWindow>().ResetBools();
        }
        else
        {
            Debug.LogWarning("windowbar is null");
        }

        Hide();
    }

    public void BringWindowToFront()
    {
        // The window goes six places from the end of its parent's children. With ten children it
        // gets index 4, leaving the last five siblings drawn above it.
        transform.SetSiblingIndex(transform.parent.childCount - 6);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cursorInRect = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cursorInRect = false;
    }

    private void Hide()
    {
        // The object stays active, so its scripts keep running; UnHide restores alpha and raycasts
        // and brings it forward.
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }

    public void UnHide()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        BringWindowToFront();
    }
}
