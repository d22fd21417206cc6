// Stand-in for Unity's UI: CanvasScaler, holding the resolution the UI was laid out for.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
