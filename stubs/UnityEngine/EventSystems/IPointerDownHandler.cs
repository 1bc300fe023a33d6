// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine): called when a pointer is pressed on the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
