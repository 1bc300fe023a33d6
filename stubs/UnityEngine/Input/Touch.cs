// Stand-in for UnityEngine.Touch (Unity engine): one finger on the screen; the host fills these in for Input.SetTouches.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        // Movement since the previous frame, in pixels.
        public Vector2 deltaPosition { get; set; }
    }
}
