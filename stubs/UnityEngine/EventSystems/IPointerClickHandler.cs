// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine): called when a pointer is pressed and released on the same object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
