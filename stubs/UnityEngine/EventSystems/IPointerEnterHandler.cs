// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity engine): called when the pointer comes over the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
