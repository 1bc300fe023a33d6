// Stand-in for UnityEngine.EventSystems.IPointerExitHandler (Unity engine): called when the pointer leaves the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
