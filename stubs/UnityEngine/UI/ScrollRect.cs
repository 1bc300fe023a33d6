// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): holds its content and the scroll position (0..1 per axis); no layout is simulated.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        RectTransform m_Content;
        float m_Horizontal;
        float m_Vertical;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_Horizontal; }
            set { m_Horizontal = Mathf.Clamp01(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_Vertical; }
            set { m_Vertical = Mathf.Clamp01(value); }
        }
    }
}
