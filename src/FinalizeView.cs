/*
 * Panel listing the materials needed to finalize a structure, each with current versus required
 * amount, plus a button that completes finalization. Init must run before the panel is enabled,
 * because OnEnable reads curBS and fCfg. OnEnable rebuilds the material widgets from sampleItem
 * and spreads them round-robin over the top, left, right and bot containers, which hold 3, 3, 3
 * and 2. Slot updates redraw the matching widget and re-evaluate whether the finalize button can
 * be pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

public class FinalizeView : MonoBehaviour
{
	/// <summary>
	/// Found lazily under the master canvas; OnDestroy clears it so the next access searches again.
	/// </summary>
	private static FinalizeView ins;

	public Text structureName;

	public Transform top;

	public Transform bot;

	public Transform left;

	public Transform right;
	
	public MButton btnFinalize;

	public GameObject sampleItem;

	public Image blueprintIcon;

	private BaseSave curBS;

	private FinalizeCfg fCfg;

	private List<Transform> listContainer = new List<Transform>();

	private List<DragableItem> listDragableItem = new List<DragableItem>();

	/// <summary>
	/// Index of the container GetContainer used last; -1 makes the first call start at index 0.
	/// </summary>
	private int curContainerIdx = -1;

	public static FinalizeView Ins
	{
		get
		{
			if(ins == null)
			{
				ins = Utils.FindDeepChild(GlobalEnv.Ins.masterCanvas.transform, "FinalizeView").GetComponent<FinalizeView>();
			}
			
			return ins;
		}
	}

	void OnDestroy()
	{
		ins = null;
	}

	/// <summary>
	/// Must be called before the panel is enabled; it sets the structure and config that OnEnable
	/// depends on.
	/// </summary>
	public void Init(BaseSave bs)
	{
		curBS = bs;

		FinalizeCrl.Ins.Init(bs);

		fCfg = GameUtil.Ins.GetCfg<FinalizeCfg>(curBS.objID);
	}

	void Start ()
	{
		btnFinalize.SetAction(OnPressFinalize);
		Evt.Ins.AutoRegister(GameEvent.Input_CloseBasicView.ToString(), (data) => {
			gameObject.SetActive(false);
		}, gameObject);

		Evt.Ins.AutoRegister(GameEvent.OnUpdateSlotSave.ToString(), OnUpdateSlotSave, gameObject);
	}

	private void OnUpdateSlotSave(object obj)
	{
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		SlotSave slot = obj as SlotSave;
		UpdateSlot(slot);
		// Sufficiency is re-checked after every slot change while the panel is shown.
		btnFinalize.button.interactable = FinalizeCrl.Ins.IsSufficent();
	}

	/// <summary>
	/// Only slots owned by one of this panel's widgets are redrawn. For example, 3 held of 5
	/// required gives "&lt;color=red&gt;3&lt;/color&gt;/5", and 5 or more gives green.
	/// </summary>
	private void UpdateSlot(SlotSave slotSave)
	{
		Transform itemTrans = null;
		foreach(DragableItem dragItem in listDragableItem)
		{
			if(dragItem.model == slotSave)
			{
				itemTrans = dragItem.transform;
				break;
			}
		}
		if(itemTrans == null)
		{
			return;
		}
		Image icon = Utils.FindDeepChild(itemTrans, "Icon").GetComponent<Image>();
		Text amountTxt = Utils.FindDeepChild(itemTrans, "Amount").GetComponent<Text>();
		icon.sprite = Mapping.Ins.GetSmallSizeSpriteFrom(slotSave.ContentSave.objID, BuildVarID.None);
		DetailInfoCfg dCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(fCfg.finalizeID);
		int reqAmount = dCfg.GetMaterialReq(slotSave.ContentSave.objID).amount;
		int curAmount = slotSave.GetAmount();
		string color = curAmount < reqAmount ? "red" : "green";
		amountTxt.text = string.Format("<color={0}>{1}</color>/{2}", color, curAmount, reqAmount);
	}

	private void OnPressFinalize(object wasted)
	{
		// Re-broadcasts each slot in listSlotEffected so other views redraw, then reports the
		// finalize ID and structure before closing.
		foreach (SlotSave slot in InventoryCrl.Ins.listSlotEffected)
		{
			Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slot);
		}
		Evt.Ins.Fire(GameEvent.OnFinalizeComplete.ToString(), fCfg.finalizeID, curBS);
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		// The container order is fixed on the first enable; GetContainer cycles through it as top,
		// left, right, bot.
		if (listContainer.Count == 0)
		{
			listContainer.Add(top);
			listContainer.Add(left);
			listContainer.Add(right);
			listContainer.Add(bot);
		}

		structureName.text = Mapping.Ins.GetNameOfObjID(curBS.objID, BuildVarID.None);
		blueprintIcon.sprite = Mapping.Ins.GetBluePrintSpriteFrom(fCfg.finalizeID);
		sampleItem.gameObject.SetActive(false);
		foreach (DragableItem dItem in listDragableItem)
		{
			// DestroyImmediate removes the old widgets now, so GetContainer's childCount checks
			// below do not count them.
			GameObject.DestroyImmediate(dItem.gameObject);
		}
		listDragableItem.Clear();

		curContainerIdx = -1;
		List<SlotSave> listMatSave = SavePropUtil.Ins.GetListFinalizedSlot(curBS);
		foreach (SlotSave mat in listMatSave)
		{
			Transform trans = GameObject.Instantiate(sampleItem).transform;
			DragableItem dragableItem = trans.GetComponent<DragableItem>();
			DragView.Ins.AddToDragLayer(dragableItem);
			dragableItem.model = mat;
			listDragableItem.Add(dragableItem);

			Transform container = GetContainer();
			if (container != null)
			{
				Utils.SetParent(trans, container);
				trans.gameObject.SetActive(true);
			}
			else
			{
				// Total capacity is 11 (3+3+3+2); past that it logs and returns, which also skips
				// the amount refresh and button update below.
				Debug.LogError("recepei too big for finalize view to show");
				return;
			}


			MButton btn = Utils.FindDeepChild(trans, "btn").GetComponent<MButton>();
			// A local per iteration gives each button closure its own slot.
			SlotSave cpySlotSave = mat;
			btn.SetAction((object w) => {
				OnTouchMaterial(cpySlotSave);
			});
		}

		foreach (SlotSave slot in listMatSave)
		{
			UpdateSlot(slot);
		}
		btnFinalize.button.interactable = FinalizeCrl.Ins.IsSufficent();
	}

	private void OnTouchMaterial(SlotSave slot)
	{
		if (slot.IsEmpty())
		{
			return;
		}
		BaseSave bs = slot.ContentSave;
		GameUtil.Ins.ShowItemIDetail(bs.objID);
	}

	/// <summary>
	/// Advances one container at a time with wraparound and returns the first one with room, giving
	/// up after checking each container once. With all of them empty, five materials land in top,
	/// left, right, bot, then top.
	/// </summary>
	private Transform GetContainer()
	{
		int count = 0;
		while (true)
		{
			++curContainerIdx;
			curContainerIdx = Utils.GetWrapIndex(curContainerIdx, listContainer.Count);
			Transform trans = listContainer[curContainerIdx]; 
			int maxChildCount = GetMaxChildOf(trans);
			if (trans.childCount < maxChildCount)
			{
				return trans;
			}
			count++;

			if (count >= listContainer.Count)
			{
				break;
			}
		}
		return null;
	}

	private int GetMaxChildOf(Transform container)
	{
		if(container == bot)
		{
			return 2;
		}
		return 3;
	}
}
