// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity engine): base of the UI components; Awake is protected virtual because game classes override it (Touchable).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }
}
