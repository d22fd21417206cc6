// Stand-in for Unity's UI: ScrollRect, a scroll view with its vertical scrollbar and drag handlers (which do nothing here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar;

        protected virtual void Start()
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
