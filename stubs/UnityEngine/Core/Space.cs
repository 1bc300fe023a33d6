// Stand-in for UnityEngine.Space (Unity engine): world or local coordinates for Transform moves.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
