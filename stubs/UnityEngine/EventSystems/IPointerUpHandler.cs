// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine): called when the pointer pressed on the object is released.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
