// Stand-in for UnityEngine.Sprite (Unity engine): a named area of a texture; the host makes its placeholder sprites with Sprite.Create.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Rect m_Rect;
        Vector2 m_Pivot;

        Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        // In pixels from the rect's bottom-left corner.
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        // `pivot` is given relative to the rect (0..1), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var s = new Sprite();
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.name = "";
            return s;
        }
    }
}
