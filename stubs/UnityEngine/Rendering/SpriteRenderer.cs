// Stand-in for UnityEngine.SpriteRenderer (Unity engine): draws a sprite in the world; holds the sprite and its drawn size.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Vector2 m_Size;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // The drawn size (sliced/tiled sprites), in world units.
        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
