// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): the data passed with every UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
