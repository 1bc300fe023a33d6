using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

/// <summary>
/// Every blueprint of the Config, structures and items, one button each, copied from a hidden
/// template row. A learned structure starts building through GlobalController.OnPressBuild, which
/// checks the materials and hides this view; a learned item is crafted through
/// GlobalController.OnPressCraft; a blueprint not yet learned shows the level and skill points it
/// asks and is learned through GlobalController.OnPressLearn. Away from home (no LandBuilder in the
/// scene) structures cannot be pressed. The close button fires Input_CloseBluePrintView, and
/// GlobalController hides the view.
/// </summary>
public class BluePrintView : Crl<BluePrintView>
{
	/// <summary>
	/// Template row: an MButton on its root and children "Icon" (Image), "Name" (Text) and
	/// "Require" (Text, the level and skill points an unlearned blueprint asks). The rows are made
	/// beside it, under its parent.
	/// </summary>
	public GameObject sampleItem;
	public MButton btnClose;
	/// <summary>The player's skill points.</summary>
	public Text txtSkillPoint;

	private List<GameObject> listItem = new List<GameObject> ();

	void Start ()
	{
		sampleItem.SetActive (false);
		btnClose.SetAction ((object w) => {
			Evt.Ins.Fire (GameEvent.Input_CloseBluePrintView.ToString ());
		});
		// A blueprint learned or removed while the list is open shows at once.
		Evt.Ins.AutoRegister (GameEvent.OnUpdateListBluePrint.ToString (), OnUpdateListBluePrint, gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnUpdateSkillPoint.ToString (), OnUpdateSkillPoint, gameObject);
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
	/// The rows show what each blueprint asks, not what the player has: only the count changes.
	/// </summary>
	private void OnUpdateSkillPoint (object obj)
	{
		txtSkillPoint.text = obj.ToString ();
	}

	/// <summary>
	/// Rows are rebuilt from the Config and the save each time.
	/// </summary>
	private void UpdateListBluePrint ()
	{
		sampleItem.SetActive (false);
		foreach (GameObject item in listItem) {
			Destroy (item);
		}
		listItem.Clear ();

		bool canBuild = LandBuilder.Ins != null;
		List<ObjID> listLearned = PlayerSave.Ins.GetListBluePrints ();
		txtSkillPoint.text = PlayerSave.Ins.GetSkillPoint ().ToString ();
		foreach (KeyValuePair<ObjID, BluePrintCfg> pair in Config.GetListConfig<BluePrintCfg> ()) {
			ObjID objID = pair.Key;
			BluePrintCfg bpCfg = pair.Value;
			bool learned = listLearned.Contains (objID);

			GameObject item = Instantiate (sampleItem);
			item.SetActive (true);
			Utils.SetParent (item.transform, sampleItem.transform.parent);
			listItem.Add (item);

			Utils.FindDeepChild (item.transform, "Icon").GetComponent<Image> ().sprite = Mapping.Ins.GetBluePrintSpriteFrom (objID);
			Utils.FindDeepChild (item.transform, "Name").GetComponent<Text> ().text = GetName (objID);
			Utils.FindDeepChild (item.transform, "Require").GetComponent<Text> ().text = learned ? string.Empty
				: string.Format ("Lv {0}  SP {1}", bpCfg.GetLvReqToUnlock (), bpCfg.GetSPRequired ());

			MButton btn = item.GetComponent<MButton> ();
			btn.button.interactable = canBuild || !learned || bpCfg.category != BluePrintCategory.Structure;
			ObjID bpID = objID;
			btn.SetAction ((object w) => {
				if (!learned) {
					GlobalController.Ins.OnPressLearn (bpID);
				} else if (bpCfg.category == BluePrintCategory.Structure) {
					GlobalController.Ins.OnPressBuild (bpID);
				} else {
					GlobalController.Ins.OnPressCraft (bpID);
				}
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
