/*
 * Receives animation events by name and rebroadcasts each one through EventManager under the
 * OnAnimEvent key, together with this object and the event name.
 */
using UnityEngine;

/// <summary>
/// only work with *.cs in the animation
/// </summary>
public class AnimEventListener : MonoBehaviour
{
    public class CallBackData
    {
        public GameObject senderGO;
        public string eventName;
    } 
    void OnAnimEvent(string animEvtName)
    {
        var callBackData = new CallBackData();
        callBackData.senderGO = this.gameObject;
        callBackData.eventName = animEvtName;
        EventManager.fire(CydaFen.GameEvent.OnAnimEvent.ToString(), callBackData);
    } 
}
