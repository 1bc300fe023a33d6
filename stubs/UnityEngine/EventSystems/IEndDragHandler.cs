// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity engine): called when a drag of the object ends.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
