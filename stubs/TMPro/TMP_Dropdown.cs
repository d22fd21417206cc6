// Stand-in for TextMeshPro: TMP_Dropdown, a list of options with the chosen index, telling onValueChanged when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        [SerializeField] private int m_Value;

        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            Set(input, false);
        }

        // Nothing is drawn, so there is no caption to refresh.
        public void RefreshShownValue()
        {
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        // As Unity: ignored without options, clamped to them, told only on a change.
        private void Set(int input, bool sendCallback)
        {
            if (options.Count == 0)
            {
                return;
            }
            int clamped = Math.Clamp(input, 0, options.Count - 1);
            if (clamped == m_Value)
            {
                return;
            }
            m_Value = clamped;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Value);
            }
        }
    }
}
