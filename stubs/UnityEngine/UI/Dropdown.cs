// Stand-in for UnityEngine.UI.Dropdown (Unity engine): a list of options and the chosen index; changing the index raises onValueChanged and shows the option's text in captionText.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        Text m_CaptionText;
        DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        // The label showing the chosen option (set by whoever builds the widget).
        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Kept within the options; setting it with no options, or to the index it already has, does nothing.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                    return;
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value)
                    return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText == null)
                return;
            if (m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count)
                m_CaptionText.text = m_Options[m_Value].text;
            else
                m_CaptionText.text = "";
        }
    }
}
