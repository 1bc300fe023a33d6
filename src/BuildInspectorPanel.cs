using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

/// <summary>
/// The build view's panel for the structure being placed or moved: rotate, flip, delete and
/// confirm buttons, and one button per build variation of a structure that has them. BuildView
/// shows and hides it and gives the buttons their actions; the panel only shows state.
/// </summary>
public class BuildInspectorPanel : MonoBehaviour
{
	public MButton btnRotate;
	public MButton btnFlip;
	public MButton btnDelete;
	public MButton btnConfirm;

	/// <summary>
	/// Holds the variation buttons; hidden when there is nothing to choose, so it must not be the
	/// panel itself.
	/// </summary>
	public Transform variationContainer;
	/// <summary>
	/// Template of a variation button (kept hidden): an MButton on its root and a child "Icon"
	/// (Image).
	/// </summary>
	public GameObject sampleVariation;

	private List<GameObject> listVariation = new List<GameObject> ();

	/// <summary>
	/// Confirm is off while the structure does not fit where it stands.
	/// </summary>
	public void SetConfirmAvailable (bool available)
	{
		btnConfirm.button.interactable = available;
	}

	public void SetFlipAvailable (bool available)
	{
		btnFlip.button.interactable = available;
	}

	/// <summary>
	/// One button per variation of objID, led by Original (the plain structure, which LandBuilder
	/// uses for any structure that has variations but which the config does not list); the current
	/// one cannot be pressed again. A press calls onSelect with that variation.
	/// </summary>
	public void ShowVariations (ObjID objID, BuildVarID current, System.Action<BuildVarID> onSelect)
	{
		ClearVariations ();
		BuildVariationCfg cfg = GameUtil.Ins.GetCfg<BuildVariationCfg> (objID);
		if (cfg == null || cfg.listBuildVarID == null || cfg.listBuildVarID.Count == 0) {
			return;
		}
		List<BuildVarID> listVarID = new List<BuildVarID> (cfg.listBuildVarID);
		if (!listVarID.Contains (BuildVarID.Original)) {
			listVarID.Insert (0, BuildVarID.Original);
		}
		variationContainer.gameObject.SetActive (true);
		foreach (BuildVarID varID in listVarID) {
			GameObject item = Instantiate (sampleVariation);
			item.SetActive (true);
			Utils.SetParent (item.transform, variationContainer);
			listVariation.Add (item);

			Utils.FindDeepChild (item.transform, "Icon").GetComponent<Image> ().sprite = Mapping.Ins.GetSmallSizeSpriteFrom (objID, varID);
			MButton btn = item.GetComponent<MButton> ();
			btn.button.interactable = varID != current;
			BuildVarID selected = varID;
			btn.SetAction ((object w) => {
				onSelect (selected);
			});
		}
	}

	public void HideVariations ()
	{
		ClearVariations ();
	}

	private void ClearVariations ()
	{
		sampleVariation.SetActive (false);
		foreach (GameObject item in listVariation) {
			Destroy (item);
		}
		listVariation.Clear ();
		variationContainer.gameObject.SetActive (false);
	}
}
