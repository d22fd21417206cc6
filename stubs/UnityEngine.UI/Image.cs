// Stand-in for Unity's UI: Image, a sprite drawn in a colour on a RectTransform (nothing is drawn here).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }
}
