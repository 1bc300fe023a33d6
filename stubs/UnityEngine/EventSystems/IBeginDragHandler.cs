// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity engine): called when a drag starts from the object.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
