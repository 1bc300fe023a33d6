using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

/// <summary>
/// The player's learned structure blueprints, one button each, copied from a hidden template row.
/// Pressing one starts building it through GlobalController.OnPressBuild, which checks the
/// materials and hides this view. Item blueprints are not listed, since they are not built on the
/// land. Away from home (no LandBuilder in the scene) the buttons are shown but cannot be pressed.
/// The close button fires Input_CloseBluePrintView, and GlobalController hides the view.
/// </summary>
public class BluePrintView : Crl<BluePrintView>
{
	/// <summary>
	/// Template row: an MButton on its root and children "Icon" (Image) and "Name" (Text). The
	/// rows are made beside it, under its parent.
	/// </summary>
	public GameObject sampleItem;
	public MButton btnClose;

	private List<GameObject> listItem = new List<GameObject> ();

	void Start ()
	{
		sampleItem.SetActive (false);
		btnClose.SetAction ((object w) => {
			Evt.Ins.Fire (GameEvent.Input_CloseBluePrintView.ToString ());
		});
		// A blueprint learned or removed while the list is open shows at once.
		Evt.Ins.AutoRegister (GameEvent.OnUpdateListBluePrint.ToString (), OnUpdateListBluePrint, gameObject);
	}

	public void Show ()
	{
		gameObject.SetActive (true);
		UpdateListBluePrint ();
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	private void OnUpdateListBluePrint (object obj)
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}
		UpdateListBluePrint ();
	}

	/// <summary>
	/// Rows are rebuilt from the save each time, in the order the blueprints were learned.
	/// </summary>
	private void UpdateListBluePrint ()
	{
		sampleItem.SetActive (false);
		foreach (GameObject item in listItem) {
			Destroy (item);
		}
		listItem.Clear ();

		bool canBuild = LandBuilder.Ins != null;
		foreach (ObjID objID in PlayerSave.Ins.GetListBluePrints ()) {
			BluePrintCfg bpCfg = GameUtil.Ins.GetCfg<BluePrintCfg> (objID);
			if (bpCfg == null || bpCfg.category != BluePrintCategory.Structure) {
				continue;
			}

			GameObject item = Instantiate (sampleItem);
			item.SetActive (true);
			Utils.SetParent (item.transform, sampleItem.transform.parent);
			listItem.Add (item);

			Utils.FindDeepChild (item.transform, "Icon").GetComponent<Image> ().sprite = Mapping.Ins.GetBluePrintSpriteFrom (objID);
			Utils.FindDeepChild (item.transform, "Name").GetComponent<Text> ().text = GetName (objID);

			MButton btn = item.GetComponent<MButton> ();
			btn.button.interactable = canBuild;
			ObjID bpID = objID;
			btn.SetAction ((object w) => {
				GlobalController.Ins.OnPressBuild (bpID);
			});
		}
	}

	private string GetName (ObjID objID)
	{
		DetailInfoCfg cfg = GameUtil.Ins.GetCfg<DetailInfoCfg> (objID);
		if (cfg != null) {
			return Language.Ins.Get (cfg.name);
		}
		return Mapping.Ins.GetNameOfObjID (objID, BuildVarID.None);
	}
}
