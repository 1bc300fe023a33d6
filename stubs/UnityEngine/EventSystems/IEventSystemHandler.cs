// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity engine): marker of every pointer handler interface.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
