using UnityEngine;

/// <summary>
/// Turns the trigger enter/exit its ColliderTriggerDispatchers report into the game-wide
/// OnTriggerEnter/OnTriggerExit events, with (the touched collider's transform, the master
/// transform of what touched it); GlobalController reads them for the map "Boundary".
/// </summary>
public class ColliderTriggerEvtFire : MonoBehaviour, ICollideEventListener
{
    public void OnCollideEnter(Collider other, Transform dispatcher)
    {
        Evt.Ins.Fire(CydaFen.GameEvent.OnTriggerEnter.ToString(), dispatcher, GameUtil.Ins.GetMasterTF(other.transform));
    }

    public void OnCollideExit(Collider other, Transform dispatcher)
    {
        Evt.Ins.Fire(CydaFen.GameEvent.OnTriggerExit.ToString(), dispatcher, GameUtil.Ins.GetMasterTF(other.transform));
    }
}
