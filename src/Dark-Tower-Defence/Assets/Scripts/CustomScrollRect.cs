using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect with drag scrolling turned off. Wheel and scrollbar scrolling stay with the base
/// class.
/// </summary>
public class CustomScrollRect : ScrollRect
{
    // Overrides ScrollRect's OnBeginDrag method to do nothing
    public override void OnBeginDrag(PointerEventData eventData) {
        return;
    }

    // Overrides ScrollRect's OnDrag method to do nothing
    public override void OnDrag(PointerEventData eventData) {
        return;
    }

    // Overrides ScrollRect's OnEndDrag method to do nothing
    public override void OnEndDrag(PointerEventData eventData) {
        return;
    }

    // Start is called before the first frame update
    protected override void Start() {
        base.Start();
    }

    // Update is called once per frame
    void Update() {
        
    }
}
