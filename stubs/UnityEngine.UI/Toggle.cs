// Stand-in for Unity's UI: Toggle, an on/off element that tells onValueChanged when isOn changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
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
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }
    }
}
