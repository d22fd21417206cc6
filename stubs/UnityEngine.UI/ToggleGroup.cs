// Stand-in for Unity's UI: ToggleGroup, radio buttons among the active toggles whose group it is.
// As Unity's default (allowSwitchOff false), one of them stays on.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        // Turns the group's other toggles off; their listeners hear false.
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this && other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this && other.isOn)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
