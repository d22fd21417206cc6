// Stand-in for Unity's UI: Button, a clickable element whose onClick listeners run when it is clicked.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        // Stand-in for the event system's click (the console's `click`): only an interactable button
        // that is enabled on an active object reacts.
        public void Click()
        {
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}
