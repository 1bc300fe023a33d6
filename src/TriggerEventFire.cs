/*
 * When another collider enters or leaves this trigger, resolves it to GameUtil's master transform
 * and sends the configured event name to evtReceiver, with that transform as the payload.
 */
using UnityEngine;

public class TriggerEventFire : MonoBehaviour {

	public Transform evtReceiver;
	public string onEnterEvtName;
	public string onExitEvtName;

	void OnTriggerEnter( Collider other)
	{
		var masterTF = GameUtil.Ins.GetMasterTF(other.transform);
		Req.Ins.Notify(evtReceiver.gameObject, onEnterEvtName, masterTF);
	}
	void OnTriggerExit( Collider other)
	{
		var masterTF = GameUtil.Ins.GetMasterTF(other.transform);
		Req.Ins.Notify(evtReceiver.gameObject, onExitEvtName, masterTF );
	}
}
