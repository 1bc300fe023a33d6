// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (Unity engine): replace the scenes or add one.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
