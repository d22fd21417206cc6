// Stand-in for Unity's UI: Slider, a value in its default range 0..1 that tells onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Math.Clamp(value, 0f, 1f);
                if (m_Value == clamped)
                {
                    return;
                }
                m_Value = clamped;
                onValueChanged.Invoke(m_Value);
            }
        }
    }
}
