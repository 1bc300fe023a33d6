/*
 * Builds dialogs from Resources prefabs, or from a given sample, and parents them under one dialog
 * layer. A shared curtain object is shown behind them while they fade in and out. Each Create
 * method passes its copy through InitAfterCreate, which adds the CanvasGroup that Show and Hide
 * animate. Start must locate the layer before any dialog is created. Hide destroys a dialog when
 * its fade ends and tracks fading dialogs, so the curtain goes off only when no other dialog under
 * the same parent remains.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
	public static DialogController Ins;
	void Awake()
	{
		Ins = GetComponent<DialogController>();
	}

	Transform dialogLayer;

	void Start()
	{
		// The layer is the first object carrying the DialogLayer tag.
		dialogLayer = TagFrenzy.MultiTag.FindGameObjectsWithTags(TagFrenzy.Tags.DialogLayer, TagMatch.Or)[0].transform;
	}

	public DialogConfirm CreateConfirm()
	{
		DialogConfirm dialog =
		(UnityEngine.Object.Instantiate(
							ResLoader.Ins.Load<UnityEngine.Object>("Dialogs/DialogConfirm")
				) as GameObject).GetComponent<DialogConfirm>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public void Show(Transform dialog)
	{
		GlobalEnv.Ins.dialogCurtain.gameObject.SetActive(true);
		dialog.gameObject.SetActive(true);

		CanvasGroup cg = dialog.GetComponent<CanvasGroup>();
		// The 0.15 s fade ignores time scale, so it also plays while the game is paused.
		LeanTween.value(dialog.gameObject, 0f, 1f, 0.15f)
			.setOnUpdate((float newAlpha) =>
			{
				cg.alpha = newAlpha;
			})
			.setIgnoreTimeScale(true);
	}

	List<Transform> listHidingDialog = new List<Transform>();
	public void Hide(Transform dialog)
	{
		// The dialog is listed as hiding before the sibling check below, so it does not count as
		// still showing. It leaves the list and is destroyed when its fade completes. Example:
		// with two dialogs under the layer, hiding one keeps the curtain, and hiding the second
		// turns it off.
		listHidingDialog.Add(dialog);
		Transform parent = dialog.parent;

		CanvasGroup cg = dialog.GetComponent<CanvasGroup>();
		LeanTween.value(dialog.gameObject, 1f, 0f, 0.15f)
			.setOnUpdate((float newAlpha) =>
			{
				cg.alpha = newAlpha;
			})
			.setOnComplete(() =>
			{
				listHidingDialog.Remove(dialog);
				Destroy(dialog.gameObject);
			});

		bool another_dialog_on_the_same_parent_is_showing = false;
		foreach (Transform child in parent)
		{
			if (!listHidingDialog.Contains(child))
			{
				another_dialog_on_the_same_parent_is_showing = true;
				break;
			}
		}

		if (!another_dialog_on_the_same_parent_is_showing)
		{
			GlobalEnv.Ins.dialogCurtain.gameObject.SetActive(false);
		}
	}

	public DialogTutorial CreateDialogTutorial()
	{
		DialogTutorial dialog =
		(UnityEngine.Object.Instantiate(
							ResLoader.Ins.Load<UnityEngine.Object>("Dialogs/DialogTutorial")
				) as GameObject).GetComponent<DialogTutorial>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	void InitAfterCreate(GameObject dialog)
	{
		// Adds the CanvasGroup that Show and Hide fade, then parents the dialog to the layer found
		// in Start.
		dialog.AddComponent<CanvasGroup>();
		Utils.SetParent(dialog.transform, dialogLayer);
	}

	public DialogKeepItem CreateDialogKeepItem()
	{
		DialogKeepItem dialog =
		(UnityEngine.Object.Instantiate(
							ResLoader.Ins.Load<UnityEngine.Object>("Dialogs/DialogKeepItem")
				) as GameObject).GetComponent<DialogKeepItem>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public DialogRecipes CreateDialogRecipes()
	{
		DialogRecipes dialog =
		UnityEngine.Object.Instantiate(ResLoader.Ins.Load<GameObject>("Dialogs/DialogRecipes")).GetComponent<DialogRecipes>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public DialogSettings CreateDialogSettings()
	{
		DialogSettings dialog =
		UnityEngine.Object.Instantiate(ResLoader.Ins.Load<GameObject>("Dialogs/DialogSettings")).GetComponent<DialogSettings>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public DialogOK CreateDialogOK(string txt, Action okAction = null)
	{
		DialogOK dialog =
			UnityEngine.Object.Instantiate(ResLoader.Ins.Load<GameObject>("Dialogs/DialogOK")).GetComponent<DialogOK>();
		InitAfterCreate(dialog.gameObject);
		dialog.content.text = txt;
		// OK hides the dialog first, then runs okAction if one was given.
		dialog.btnOK.SetAction((object w) =>
		{
			Hide(dialog.transform);
			if (okAction != null)
			{
				okAction();
			}
		});
		return dialog;
	}

	public MapInfoView CreateDialogMapInfoView(GameObject sample)
	{
		MapInfoView dialog =
		UnityEngine.Object.Instantiate(sample).GetComponent<MapInfoView>();
		// The copy is activated, so an inactive sample still yields a visible dialog.
		dialog.gameObject.SetActive(true);
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public DialogItemDetail CreateDialogItemDetail()
	{
		DialogItemDetail dialog =
		UnityEngine.Object.Instantiate(ResLoader.Ins.Load<GameObject>("Dialogs/DialogItemDetail")).GetComponent<DialogItemDetail>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

	public DialogContainer CreateDialogContainer()
	{
		DialogContainer dialog =
		 UnityEngine.Object.Instantiate(ResLoader.Ins.Load<GameObject>("Dialogs/DialogContainer")).GetComponent<DialogContainer>();
		InitAfterCreate(dialog.gameObject);
		return dialog;
	}

}
