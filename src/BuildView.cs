using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CydaFen;

/// <summary>
/// Top-view build screen over the home land. LandBuilder does the placing; this view takes the
/// player's input for it:
/// - a full-screen touch area: a tap fires Input_TopViewTap with the screen position (a Vector2),
///   a drag pans the top-view camera through worldDrag;
/// - the structure list (learned structure blueprints), shown when building, not when modifying:
///   a press switches the structure being placed (LandBuilder.OnChangeBuild);
/// - the inspector panel, shown while a structure is placed or moved: rotate, flip, delete,
///   confirm and the build variations;
/// - the close button, which fires Input_CloseBuilMode (GlobalController ends build mode).
/// </summary>
public class BuildView : Crl<BuildView>
{
	public WorldDrag worldDrag;
	public BuildInspectorPanel buildInspectorPanel;
	public HoldDownableButton touchArea;
	public MButton btnClose;

	/// <summary>
	/// Holds the structure list; hidden in modify mode.
	/// </summary>
	public GameObject structurePanel;
	/// <summary>
	/// Template of a structure button (kept hidden): an MButton on its root and a child "Icon"
	/// (Image). The buttons are made beside it, under its parent.
	/// </summary>
	public GameObject sampleStructure;

	private List<GameObject> listStructure = new List<GameObject> ();
	private Dictionary<ObjID, MButton> dicStructureBtn = new Dictionary<ObjID, MButton> ();

	private ObjID currentObjID = ObjID.None;

	/// <summary>
	/// True while a new structure is being placed (from a structure press until its ghost is
	/// deleted or the view is put in modify mode). LandBuilder's variations and flip only work on
	/// a new structure, so their buttons follow this.
	/// </summary>
	private bool isPlacingNew;

	void Start ()
	{
		touchArea.SetTapAction ((Vector2 screenPos) => {
			Evt.Ins.Fire (GameEvent.Input_TopViewTap.ToString (), screenPos);
		});
		touchArea.AddDragAction ((PointerEventData evtData) => {
			worldDrag.OnDrag (evtData);
		});

		btnClose.SetAction ((object w) => {
			Evt.Ins.Fire (GameEvent.Input_CloseBuilMode.ToString ());
		});

		buildInspectorPanel.btnRotate.SetAction ((object w) => {
			LandBuilder.Ins.OnTapRotate ();
		});
		buildInspectorPanel.btnFlip.SetAction ((object w) => {
			LandBuilder.Ins.OnTapFlip ();
		});
		buildInspectorPanel.btnDelete.SetAction ((object w) => {
			// Deleting a new structure drops its ghost only; deleting a placed one asks first.
			bool wasPlacingNew = isPlacingNew;
			LandBuilder.Ins.OnTapDelete ();
			if (wasPlacingNew) {
				isPlacingNew = false;
				UpdateStructureSelection ();
			}
		});
		buildInspectorPanel.btnConfirm.SetAction ((object w) => {
			LandBuilder.Ins.OnTapConfirm ();
		});
	}

	/// <summary>
	/// Opens the view to build objID (GlobalController, before LandBuilder starts placing it,
	/// which then calls OnPressStructure).
	/// </summary>
	public void Show (ObjID objID)
	{
		gameObject.SetActive (true);
		currentObjID = objID;
		structurePanel.SetActive (true);
		ShowBuildPanel (false);
		UpdateListStructure ();
	}

	/// <summary>
	/// Modify mode: no structure list, no panel until a placed structure is tapped.
	/// </summary>
	public void ShowModifyMode ()
	{
		isPlacingNew = false;
		structurePanel.SetActive (false);
		ShowBuildPanel (false);
	}

	public void ShowBuildPanel (bool show)
	{
		buildInspectorPanel.gameObject.SetActive (show);
	}

	/// <summary>
	/// LandBuilder calls this after it has put the structure on a spot where it fits, so confirm
	/// is allowed again. A new structure with variations (varID not None) shows them.
	/// </summary>
	public void SetInspectorPanelInBuildMode (BuildVarID varID)
	{
		buildInspectorPanel.SetConfirmAvailable (true);
		buildInspectorPanel.SetFlipAvailable (isPlacingNew);
		if (isPlacingNew && varID != BuildVarID.None) {
			ObjID objID = currentObjID;
			buildInspectorPanel.ShowVariations (objID, varID, (BuildVarID selected) => {
				LandBuilder.Ins.OnSelectBuilVar (objID, selected);
			});
		} else {
			buildInspectorPanel.HideVariations ();
		}
	}

	/// <summary>
	/// A structure is chosen, by its button or by LandBuilder when build mode starts: LandBuilder
	/// places a new one of it.
	/// </summary>
	public void OnPressStructure (ObjID objID)
	{
		currentObjID = objID;
		isPlacingNew = true;
		UpdateStructureSelection ();
		LandBuilder.Ins.OnChangeBuild (objID);
	}

	/// <summary>
	/// One button per learned structure blueprint, in learned order.
	/// </summary>
	private void UpdateListStructure ()
	{
		sampleStructure.SetActive (false);
		foreach (GameObject item in listStructure) {
			Destroy (item);
		}
		listStructure.Clear ();
		dicStructureBtn.Clear ();

		foreach (ObjID objID in PlayerSave.Ins.GetListBluePrints ()) {
			BluePrintCfg bpCfg = GameUtil.Ins.GetCfg<BluePrintCfg> (objID);
			if (bpCfg == null || bpCfg.category != BluePrintCategory.Structure) {
				continue;
			}
			GameObject item = Instantiate (sampleStructure);
			item.SetActive (true);
			Utils.SetParent (item.transform, sampleStructure.transform.parent);
			listStructure.Add (item);

			Utils.FindDeepChild (item.transform, "Icon").GetComponent<Image> ().sprite = Mapping.Ins.GetSmallSizeSpriteFrom (objID, BuildVarID.None);
			MButton btn = item.GetComponent<MButton> ();
			ObjID structID = objID;
			btn.SetAction ((object w) => {
				OnPressStructure (structID);
			});
			dicStructureBtn [objID] = btn;
		}
		UpdateStructureSelection ();
	}

	/// <summary>
	/// The structure being placed cannot be pressed again; once its ghost is deleted it can.
	/// </summary>
	private void UpdateStructureSelection ()
	{
		foreach (KeyValuePair<ObjID, MButton> pair in dicStructureBtn) {
			pair.Value.button.interactable = !isPlacingNew || pair.Key != currentObjID;
		}
	}
}
