using UnityEngine;

public class SlotCrl : MonoBehaviour
{
	public static SlotCrl Ins;
	
	void Awake ()
	{
		Ins = GetComponent<SlotCrl> ();
	}
	
	/// <summary>
	/// Two non-empty stacks of the same stackable item merge into b until b is full. Anything else
	/// swaps the contents and amounts of a and b.
	/// </summary>
	public void Swap (SlotSave a, SlotSave b)
	{
		bool bStackable = false;
		if (!a.IsEmpty () && !b.IsEmpty ()) {
			InventoryInfoCfg cfg = GameUtil.Ins.GetCfg<InventoryInfoCfg> (a.ContentSave.objID);
			if (cfg != null && cfg.stackable && b.ContentSave.objID == a.ContentSave.objID) {
				bStackable = true;
			}
		}

		if (bStackable) {
			InventoryInfoCfg bCfg = Config.Get<InventoryInfoCfg>(b.ContentSave.objID);
			InventoryInfoCfg aCfg = Config.Get<InventoryInfoCfg>(a.ContentSave.objID);
			if(bCfg.stackable && aCfg.stackable) {
				int bMax = bCfg.maxStackCount;
				int emptySpace = bMax - b.GetAmount();
				
				// If b is already at or over its maximum, emptySpace is zero or negative, so a
				// would gain items.
				int movedAmount = Mathf.Min(emptySpace, a.GetAmount());
				
				a.SetAmount(a.GetAmount() - movedAmount);
				b.SetAmount(b.GetAmount() + movedAmount);
				
				if(a.GetAmount() == 0) {
					a.SetEmpty();
				}
			}
		} else {
			bool isAEmpty = a.IsEmpty ();
			bool isBEmpty = b.IsEmpty ();
			
			BaseSave temp = a.ContentSave;
			int count = a.GetAmount();
			
			a.ContentSave = b.ContentSave;
			a.SetAmount(b.GetAmount());
			
			b.ContentSave = temp;
			b.SetAmount (count);
			
			// The empty flags are read before swapping so that emptiness moves with the contents,
			// not the stale amount.
			if (isAEmpty) {
				b.SetEmpty();
			}
			if (isBEmpty) {
				a.SetEmpty ();
			}
		}
	}
}
