// Stand-in for UnityEngine.LineRenderer (Unity engine): holds the line's points (two by default); nothing is drawn.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                var next = new Vector3[value < 0 ? 0 : value];
                for (int i = 0; i < next.Length && i < m_Positions.Length; i++)
                    next[i] = m_Positions[i];
                m_Positions = next;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length)
                return Vector3.zero;
            return m_Positions[index];
        }
    }
}
