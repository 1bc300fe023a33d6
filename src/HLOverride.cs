/*
 * Holds a highlight flag set from the master object's OnEnableHL notify, and tells per renderer
 * whether it uses the TX highlight.
 */
using UnityEngine;

public class HLOverride : MonoBehaviour {
	public Transform masterTF;
	public Renderer[] listRenderer;
	public bool[] useTX;

	public bool enableHL = true;

	// Use this for initialization
	void Start () {
		Req.Ins.RegisterNotify (masterTF.gameObject, CydaFen.GameEvent.OnEnableHL.ToString (), OnEnableHL);
	}

	object OnEnableHL(object[] data){
		enableHL = Parser.GetOnEnableHL (data);
		return null;
	}

	public bool IsTxHL(Renderer rendererToCheck){
		int idx = -1;
		for (int i = 0; i < listRenderer.Length; ++i) {
			if (listRenderer [i] == rendererToCheck) {
				idx = i;
				break;
			}
		}
		// useTX is read by the same index as listRenderer, so both arrays must keep the same
		// order.
		return useTX [idx];
	}
}
