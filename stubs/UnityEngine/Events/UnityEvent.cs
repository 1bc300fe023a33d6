// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a parameterless event (Button.onClick...).
namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke calls only AddListener callbacks, unlike Unity, which also calls inspector-set
    /// listeners.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (var d in Snapshot())
                ((UnityAction)d)();
        }
    }
}
