// Stand-in for UnityEngine.KeyCode (Unity engine): the keyboard keys the game reads, with Unity's numeric values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        H = 104,
        M = 109,
        X = 120,
        Z = 122,
        LeftShift = 304
    }
}
