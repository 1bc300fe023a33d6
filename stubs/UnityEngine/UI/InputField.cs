// Stand-in for UnityEngine.UI.InputField (Unity engine): an editable text; changing the text raises onValueChanged, finishing an edit raises onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        string m_Text = "";
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (v == m_Text)
                    return;
                m_Text = v;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        // The player typed `typed` as the field's new content and pressed Done (EventSystem.Type).
        internal void TypeAndEndEdit(string typed)
        {
            text = typed;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
