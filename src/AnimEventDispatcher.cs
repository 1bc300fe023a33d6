/*
 * Forwards an animation event's string to EventManager listeners of OnAnimEvent, with this
 * transform as sender.
 */
using UnityEngine;

public class AnimEventDispatcher : MonoBehaviour {

    public void OnAnimEvent(string animName)
    {
        AnimEventInfo animEvent = new AnimEventInfo();
        animEvent.sender = transform;
        animEvent.data = animName;
        EventManager.fire(CydaFen.GameEvent.OnAnimEvent.ToString(), animEvent, false);
    }
}
