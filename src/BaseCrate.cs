/*
 * Keeps a crate's lid pose in step with a saved open flag: creating stores it as false, loading
 * reads it back and poses the lid, and the finished-loot notify sets it and opens the lid.
 */
using UnityEngine;
using CydaFen;

public class BaseCrate : LandObjCrl {
	public Transform lid;

	void Start(){
		Req.Ins.RegisterNotify (this.gameObject, GameEvent.OnFinishOpenLoot.ToString(), OnFinishOpenLoot);	
	}
		
	object OnFinishOpenLoot(object[] data){
		this.OnFinishOpen ();
		return null;
	}

	void OnFinishOpen(){
		propContainer.Set (SaveProp.Bool_IsCrateLidOpen.ToString (), true);
		OpenLid (true);
	}

	public override void OnCreate_ ()
	{
		base.OnCreate_ ();
		propContainer.Set (SaveProp.Bool_IsCrateLidOpen.ToString (), false);
	}

	public override void LoadData_ ()
	{
		base.LoadData_ ();
		// With no stored flag the default is false, so the lid loads closed.
		bool isOpened = propContainer.Get<bool> (SaveProp.Bool_IsCrateLidOpen.ToString (), false);
		this.OpenLid (isOpened);
	}

	void OpenLid(bool isOpen){
		if (isOpen) {
			lid.transform.localEulerAngles = new Vector3 (-45, 0, 0);
		} else {
			lid.transform.localEulerAngles = Vector3.zero;
		}
	}
}
