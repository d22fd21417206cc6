using UnityEngine;
using UnityEngine.EventSystems;

/* ChangeCursor Script
 * Prupose: This script allows cursor customization.
 * 
 */
public class ChangeCursor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    //Variable represents the hand cursor
    public Texture2D hoverHand;

    /* Function: OnPointerEnter
     * Parameters: PointerEventData eventData
     * Returns: N/A
     */
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The hotspot is 10 pixels right of the texture's top-left corner, where clicks register.
        Cursor.SetCursor(hoverHand, new Vector2(10, 0), CursorMode.Auto);
    }

    /* Function: OnPointerExit
     * Parameters: PointerEventData eventData
     * Returns: N/A
     */
    public void OnPointerExit(PointerEventData eventData)
    {
        // A null texture restores the default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
