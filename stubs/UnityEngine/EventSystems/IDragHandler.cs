// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity engine): called when the pointer moves while dragging the object.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
