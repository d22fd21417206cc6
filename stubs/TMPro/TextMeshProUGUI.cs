// Stand-in for TextMeshPro: TextMeshProUGUI, a UI text with its string and colour (nothing is drawn here).
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
