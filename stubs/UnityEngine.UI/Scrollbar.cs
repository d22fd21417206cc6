// Stand-in for Unity's UI: Scrollbar, holding its value (0 = bottom, 1 = top).
namespace UnityEngine.UI
{
    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }
}
