// Stand-in for Unity's UI: Toggle, an on/off element that tells onValueChanged when isOn changes.
// In a ToggleGroup, turning one on turns the group's other toggles off, and the one that is on stays on.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (group != null && (m_IsOn || !group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }
    }
}
