// Stand-in for UnityEngine.UI.Text (Unity engine): a UI label holding its string (never null) and color; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
