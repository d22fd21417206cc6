// Stand-in for Unity's event system: the pointer enter/exit handler interfaces and the event data passed to them.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
