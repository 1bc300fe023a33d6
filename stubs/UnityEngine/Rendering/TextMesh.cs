// Stand-in for UnityEngine.TextMesh (Unity engine): text shown in the 3D world; holds the string and color.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        string m_Text = "";
        Color m_Color = Color.white;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
