/*
 * On the master object's OnHarvest notify, places a pooled effect at the harvest position, or at
 * the world origin when the notify carries no data.
 */
using UnityEngine;
using CydaFen;

public class HarvestFx : MonoBehaviour {
	public Transform masterTF;
	public FxID fxID;

	void Start(){
		Req.Ins.RegisterNotify (masterTF.gameObject, GameEvent.OnHarvest.ToString (), OnHarvest);	
	}

	object OnHarvest(object[] data){
		Vector3 harvestPos = Vector3.zero;
		if (data != null) {
			Parser.GetOnHarvest (data, out harvestPos);
		}

		GameObject fxRes = null;
		// If the pool has no object under this id, the factory loads the resource from its mapped
		// path and instantiates it.
		AutoGenManagers<Pool2>.Ins.TryGetGameObj (fxID.ToString (), out fxRes, () => {
			string resName = string.Empty;
			string path = AutoGenManagers<Mapping>.Ins.GetFxResPath(fxID, out resName);
			return GameObject.Instantiate(AutoGenManagers<ResMan>.Ins.LoadOrGet(path, resName)) as GameObject;
		});

		fxRes.transform.position = harvestPos;
		return null;
	}
}
