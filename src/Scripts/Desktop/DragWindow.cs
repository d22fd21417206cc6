/*
 * Lets the user drag a window by a handle. Pointer enter and exit events mark when the cursor is
 * over the handle, and a left press there starts a drag that moves the handle's grandparent
 * RectTransform until the button is released. Nothing moves while canDrag is false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class DragWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool canDrag = true;
    private RectTransform windowTransform;
    private Canvas canvas;

    private Mouse cm;

    bool cursorInRect = false;
    bool dragging = false;
    Vector2 offset;

    private void Awake()
    {
        windowTransform = transform.parent.parent.GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
    }

    private void Start()
    {
        cm = Mouse.current;
    }

    private void Update()
    {
        if (canDrag)
        {
            if (cm.leftButton.wasPressedThisFrame && cursorInRect)
            {
                // Offset is the window position minus the cursor in canvas units (screen pixels
                // divided by scaleFactor). For example, window (100,50) and cursor (300,200) at
                // scale 2 give (-50,-50), which keeps the grab point fixed under the cursor.
                offset = windowTransform.anchoredPosition - (cm.position.ReadValue() / canvas.scaleFactor);
                dragging = true;
            }
            if (cm.leftButton.IsPressed() && dragging)
            {
                windowTransform.anchoredPosition = (cm.position.ReadValue() / canvas.scaleFactor) + offset;
            }
            // A release anywhere ends the drag, even off the handle.
            if (cm.leftButton.wasReleasedThisFrame)
            {
                dragging = false;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cursorInRect = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        cursorInRect = false;
    }

    public void ResetBools()
    {
        cursorInRect = false;
        dragging = false;
    }

}
