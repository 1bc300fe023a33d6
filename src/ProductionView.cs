using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using CydaFen;

/// <summary>
/// Crafting-station screen. Init must run before the first OnEnable, because OnEnable reads
/// productionBS and productCfg.
/// </summary>
public class ProductionView : Crl<ProductionView>
{
	public Text productionName;
	public Transform materialContainer;
	public DragableItem fuelSlotDragItem;
	public DragableItem outputSlotDragItem;
	public Text textOutputTimeRemain;
	public Text skipCoinAmount;
	public Image outSlotIcon;
	public MButton btnRecipe;
	public MButton btnSkip;
	private BaseSave productionBS;
	private ProductionCfg productCfg;
	private List<DragableItem> listDragableItemInput = new List<DragableItem> ();
	private Color semiTransColor = Color.white;
	/// <summary>
	/// Cost of the skip button. CheckForProduction recomputes it each second, and the skip handler
	/// charges whatever value was last stored.
	/// </summary>
	private ACValue2 skipCoinValue = ACValue2.Create<int> (1);
	
	private void Start ()
	{
		semiTransColor.a = 0.5f;

		btnRecipe.SetAction ((wasted) => {
			DialogRecipes dlg = DialogController.Ins.CreateDialogRecipes ();
			dlg.Init (productionBS);
			DialogController.Ins.Show (dlg.transform);
		}, null);

		Evt.Ins.AutoRegister (GameEvent.OnUpdateSlotSave.ToString (), OnUpdateSlotSave, gameObject);

		btnSkip.SetAction ((wasted) => {
			int coin = skipCoinValue.Get<int>();
			if (PlayerSave.Ins.IsSufficentCoin(coin)) {
				// The production check runs before any coin is taken, so a skip that cannot go
				// ahead costs nothing.
				if (ProductionCrl.Ins.CheckForProduction(productionBS, true)) {
					PlayerSave.Ins.MinusCoin(coin);
					CheckForProduction();
					PlayerSave.Ins.ScheduleSave();
				}
			} else {
				Crl<Notice>.Ins.ShowNotice(Language.Ins.Get("Insufficient coin"), false);
				return;
			}
		}, null);
	}

	/// <summary>
	/// A slot shown in several places is handled only at the first match. Fuel is checked first,
	/// then output, then inputs.
	/// </summary>
	private void OnUpdateSlotSave(object obj) {
		SlotSave slot = (obj as SlotSave);
		if(fuelSlotDragItem.model == slot) {
			SetDragItem(fuelSlotDragItem, slot);
			return;
		}

		if (outputSlotDragItem.model == slot) {
			SetDragItem(outputSlotDragItem, slot);
			return;
		}

		foreach(DragableItem item in listDragableItemInput) {
			if(item.model == slot) {
				SetDragItem(item, slot);
				return;
			}
		}
	}

	private void OnEnable ()
	{
		DetailInfoCfg detailCfg = GameUtil.Ins.GetCfg<DetailInfoCfg> (productionBS.objID);
		if (detailCfg != null) {
			productionName.text = Language.Ins.Get (detailCfg.name);
		} else {
			productionName.text = AutoGenManagers<Mapping>.Ins.GetNameOfObjID(productionBS.objID, BuildVarID.None);
		}

		// Input slots are rebuilt on every enable because the recipe slot count comes from
		// productCfg, which Init may have changed.
		foreach (DragableItem item in listDragableItemInput) {
			Destroy (item.gameObject);
		}
		listDragableItemInput.Clear ();
		int max = productCfg.GetMaxRecipeSlot ();
		for (int i=0; i<max; i++) {
			DragableItem tempItem = (Instantiate (ResLoader.Ins.Load<UnityEngine.Object> ("UI/ProductionSlot", true, string.Empty)) 
			                    as GameObject).GetComponent<DragableItem> ();
			tempItem.AddDragAction (OnDragItem);
			tempItem.AddPointerUpAction (OnPointerUpItem);
			
			this.listDragableItemInput.Add (tempItem);
			
			Utils.SetParent (tempItem.transform, materialContainer);

			Crl<DragView>.Ins.AddToDragLayer(tempItem);
		}
		
		// The fuel and output slots are scene objects, so these actions are added again on every
		// enable. OnDisable only removes them from the drag layer.
		fuelSlotDragItem.AddDragAction (OnDragItem);
		fuelSlotDragItem.AddPointerUpAction (OnPointerUpItem);
		
		outputSlotDragItem.AddDragAction (OnDragItem);
		outputSlotDragItem.AddPointerUpAction (OnPointerUpItem);
		
		Crl<DragView>.Ins.AddToDragLayer(fuelSlotDragItem);
		Crl<DragView>.Ins.AddToDragLayer(outputSlotDragItem);
		
		if (productCfg.listFuel.Count > 0) {
			fuelSlotDragItem.gameObject.SetActive (true);
		} else {
			fuelSlotDragItem.gameObject.SetActive (false);
		}

		// Refreshes the bars and skip cost once a second while the view is active. OnDisable
		// cancels it by the same method name.
		InvokeRepeating("CheckForProduction", 1, 1);
		
		List<SlotSave> listInputSlot = SavePropUtil.Ins.GetListProductionInputSlot (productionBS);
		if (listInputSlot.Count > 0) {
			int i = 0;
			// Assumes there are no more saved input slots than GetMaxRecipeSlot, otherwise the
			// index runs past the list.
			foreach (SlotSave slot in listInputSlot) {
				DragableItem di = listDragableItemInput [i];
				SetDragItem (di, slot);
				i += 1;
			}
		}

		SlotSave fuelSlot = SavePropUtil.Ins.GetProductionFuelSlot (productionBS);
		if (fuelSlot != null) {
			SetDragItem (fuelSlotDragItem, fuelSlot);
		}
	
		SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot (productionBS);
		// Unlike fuel, the output slot is not null-checked, and SetDragItem calls IsEmpty on it.
		SetDragItem (outputSlotDragItem, outputSlot);

		CheckForProduction ();
	}

	/// <summary>
	/// Shows the icon again after a drag releases; it was hidden while dragging so only the dragged
	/// copy is visible.
	/// </summary>
	private void OnPointerUpItem (DragableItem dragItem, PointerEventData arg2) {
		SlotSave slot = (dragItem.model as SlotSave);
		if (slot.IsEmpty ()) {
			return;
		}
		
		GetIcon(dragItem.transform).gameObject.SetActive (true);
	}

	private void OnDragItem (DragableItem dragItem, PointerEventData arg2) {
		SlotSave slot = (dragItem.model as SlotSave);
		if (slot.IsEmpty ()) {
			return;
		}		

		GetIcon(dragItem.transform).gameObject.SetActive (false);
	}

	private void OnDisable() {
		foreach (DragableItem item in listDragableItemInput) {
			Crl<DragView>.Ins.RemoveDragable(item);
		}

		Crl<DragView>.Ins.RemoveDragable(fuelSlotDragItem);
		Crl<DragView>.Ins.RemoveDragable(outputSlotDragItem);

		CancelInvoke("CheckForProduction");
	}

	private void SetDragItem (DragableItem dragItem, SlotSave slot)
	{
		dragItem.model = slot;

		Image fuelIcon = null;

		// Only the fuel slot has a FuelIcon placeholder, shown while the slot is empty.
		if (dragItem == fuelSlotDragItem) {
			fuelIcon = GetFuelIcon(dragItem.transform);
		}
		Image icon = GetIcon (dragItem.transform);
		Text amount = GetAmount (dragItem.transform);
		
		if (!slot.IsEmpty ()) {
			icon.gameObject.SetActive(true);
			icon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID, BuildVarID.None);
			amount.gameObject.SetActive(true);
			amount.text = slot.GetAmount() + string.Empty;
			if (fuelIcon != null) {
				fuelIcon.gameObject.SetActive(false);
			}
		} else {
			icon.gameObject.SetActive(false);
			amount.gameObject.SetActive(false);
			if (fuelIcon) {
				fuelIcon.gameObject.SetActive(true);
			}
		}
	}
	
	public void Init (BaseSave bs)
	{
		productionBS = bs;
		productCfg = Config.Get<ProductionCfg> (productionBS.objID);
		
		ProductionCrl.Ins.SetInteractingBS (productionBS);
	}
	
	Image GetFuelIcon (Transform slot)
	{
		return Utils.FindDeepChild (slot, "FuelIcon").GetComponent<Image> ();
	}
	
	Image GetIcon (Transform dragItem)
	{
		return Utils.FindDeepChild (dragItem.transform, "Icon").gameObject.GetComponent<Image> ();
	}
	
	Slider GetProcess (Transform dragItem)
	{
		return Utils.FindDeepChild (dragItem.transform, "Process").gameObject.GetComponent<Slider> ();
	}
	
	Slider GetSliderTimeRemain (Transform dragItem)
	{
		return Utils.FindDeepChild (dragItem.transform, "SliderTimeRemain").gameObject.GetComponent<Slider> ();
	}

	Text GetTimeRemain (Transform dragItem)
	{
		return Utils.FindDeepChild (dragItem.transform, "TimeRemainText").gameObject.GetComponent<Text> ();
	}
	
	Text GetAmount (Transform dragItem)
	{
		return Utils.FindDeepChild (dragItem.transform, "Amount").gameObject.GetComponent<Text> ();
	}
	
	void CheckForProduction ()
	{
		bool checkedTooSoon = false;
		// On success the skip cost follows from the seconds returned. For example, 330 s gives 5
		// minutes, costing 10 coins. Under 60 s the cost is still 1 coin. A result of -1 hides the
		// button.
		if(ProductionCrl.Ins.CheckForProduction (productionBS, out checkedTooSoon, false)) {
			int secondsToSkip = ProductionCrl.Ins.GetTimeForSkipCoin();

			if (secondsToSkip == -1) {
				btnSkip.gameObject.SetActive(false);
			} else {
				int minutes = (int)(secondsToSkip / 60f);
				int finalCoin = System.Math.Max(minutes * 2, 1);
				
				btnSkip.gameObject.SetActive(true);
				skipCoinAmount.text = finalCoin + string.Empty;
				skipCoinValue.Set(finalCoin);
			}
		}
		else if(!checkedTooSoon) {
			btnSkip.gameObject.SetActive(false);
		}

		Slider processSlider = GetProcess (fuelSlotDragItem.transform); 
		bool sliderActive = true;
		if (productCfg.listFuel.Count > 0) {		
			ObjID fuelID = SavePropUtil.Ins.GetProductionFuelID (productionBS);
			if (fuelID != ObjID.None) {
				int fuelBuffering = SavePropUtil.Ins.GetProductionFuelBuffering (productionBS);
				FuelCfg fuelCfg = Config.Get<FuelCfg> (fuelID);
				// Full bar equals efficency × fuel value. Buffering 30 against 15 × 4 = 60 fills
				// the bar halfway.
				float maxBufferingFuelTime = productCfg.efficency * fuelCfg.value;
				
				processSlider.value = fuelBuffering / maxBufferingFuelTime;
			} else {
				sliderActive = false;
			}
		} else {
			sliderActive = false;
		}

		if (!sliderActive) {
			processSlider.value = 0;
		}

		Slider outputSlider = GetProcess(outputSlotDragItem.transform);
		Recipe recipe = SavePropUtil.Ins.GetProductionRecipe (productionBS);
		Text timeRemainText = GetTimeRemain (outputSlotDragItem.transform);
		Slider sliderTimeRemain = GetSliderTimeRemain (outputSlotDragItem.transform);

		timeRemainText.gameObject.SetActive (true);
		sliderTimeRemain.gameObject.SetActive (true);

		if (recipe != null) {
			int accumTime = SavePropUtil.Ins.GetProductionOutputAccumTime (productionBS);
			outputSlider.value = (float)accumTime / recipe.secondNeed;

			sliderTimeRemain.gameObject.SetActive (true);
			textOutputTimeRemain.gameObject.SetActive (true);
			int remain = recipe.secondNeed - accumTime;
			TimeSpan ts = TimeSpan.FromSeconds (remain);

			// Hours are folded into minutes, so 1 h 5 min 3 s shows as "65m 3s". Whole days are
			// dropped.
			timeRemainText.text = (ts.Hours * 60 + ts.Minutes) + "m " + (ts.Seconds)+ "s";
			sliderTimeRemain.value = outputSlider.value;
		} else {
			outputSlider.value = 0;

			sliderTimeRemain.gameObject.SetActive (false);
			textOutputTimeRemain.gameObject.SetActive (false);			
		}

		if (recipe != null) {
			int accumTime = SavePropUtil.Ins.GetProductionOutputAccumTime (productionBS);

			// Before any progress, the timer is hidden even though it was just enabled above.
			if (accumTime == 0) {
				sliderTimeRemain.gameObject.SetActive (false);
				timeRemainText.gameObject.SetActive (false);
			}

			SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot (productionBS);
			if (outputSlot.IsEmpty ()) {
				// The pending output is shown as a half-transparent preview only after work has
				// started.
				if(accumTime > 0) {	
					outSlotIcon.gameObject.SetActive (true);
					outSlotIcon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(recipe.output.objID, BuildVarID.None);
					outSlotIcon.color = semiTransColor;
				} else {
					outSlotIcon.gameObject.SetActive (false);
				}
			} else {
				outSlotIcon.gameObject.SetActive (true);
				outSlotIcon.color = Color.white;
			}
		} else {
			outSlotIcon.gameObject.SetActive (false);
		}
	}
}
