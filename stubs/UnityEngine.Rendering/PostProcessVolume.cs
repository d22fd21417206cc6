// Stand-in for Unity's post-processing stack: PostProcessVolume, a component holding nothing (no effects are drawn).
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
    }
}
