/*
 * Draws a floating sprite that follows the pointer while any registered DragableItem is dragged,
 * and on release fires a swap event between the dragged item and the item under the pointer. Items
 * join through AddToDragLayer and leave through RemoveDragable. hoverItem is state shared between
 * the pointer-enter handler that sets it and the pointer-up handler that reads it. Drawing
 * activates this view's GameObject, and releasing a non-empty item deactivates it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CydaFen;

public class DragView : Crl<DragView>
{
	public Image img;

	public Camera canvasCam;

	/// <summary>
	/// Cached on first access through ImgRect.
	/// </summary>
	private RectTransform imgRect_;

	/// <summary>
	/// Last item the pointer entered; it is never cleared on exit.
	/// </summary>
	private DragableItem hoverItem;

	public RectTransform ImgRect
	{
		get
		{
			if(imgRect_ == null)
			{
				imgRect_ = img.GetComponent<RectTransform>();
			}
			return imgRect_;
		}
	}

	public void DrawSpriteAt(Sprite sprite, Vector2 screenPoint)
	{
		// Both anchors are set to the same viewport point (0 to 1), pinning the image there; for
		// example screen point (960, 540) with a 1920x1080 camera gives (0.5, 0.5).
		Vector2 viewportPoint = canvasCam.ScreenToViewportPoint(screenPoint);
		gameObject.SetActive(true);
		img.sprite = sprite;

		ImgRect.anchorMin = viewportPoint;
		ImgRect.anchorMax = viewportPoint;
	}

	public void AddToDragLayer(DragableItem dragable)
	{
		dragable.AddDragAction(OnPointerDragAction);
		dragable.AddPointerEnterAction(OnPointerEnterAction);
		dragable.AddPointerUpAction(OnPointerUpAction);
	}

	public void RemoveDragable(DragableItem dragable)
	{
		dragable.RemoveAction(OnPointerDragAction);
		dragable.RemoveAction(OnPointerEnterAction);
		dragable.RemoveAction(OnPointerUpAction);
	}

	private void OnPointerDragAction(DragableItem dragItem, PointerEventData evtData)
	{
		Sprite sprite = GetSpriteForDragItem(dragItem);
		if (sprite == null)
		{
			// Fallback for items whose model is not a non-empty SlotSave: asks the dragged object
			// itself, through Req, for a sprite.
			sprite = Req.Ins.Notify(dragItem.gameObject, ReqID.GetSpriteForDrag.ToString(), new object[] { dragItem.gameObject }) as Sprite;
		}
		if(sprite == null)
		{
			return;
		}

		DrawSpriteAt(sprite, evtData.position);
	}

	private Sprite GetSpriteForDragItem(DragableItem dragableItem)
	{
		if(dragableItem.model is SlotSave)
		{
			SlotSave slotSave = (SlotSave)dragableItem.model;
			if (!slotSave.IsEmpty())
			{
				return Mapping.Ins.GetSmallSizeSpriteFrom(slotSave.ContentSave.objID, BuildVarID.None);
			}
		}
		return null;
	}

	private void OnPointerEnterAction(DragableItem dragItem, PointerEventData evtData)
	{
		hoverItem = dragItem;
	}

	private void OnPointerUpAction(DragableItem dragItem, PointerEventData evtData)
	{
		// Releasing an empty slot leaves the view as it is; models that are not a SlotSave always
		// go on.
		if(dragItem.model is SlotSave)
		{
			SlotSave slotSave = ((SlotSave)dragItem.model);
			if (slotSave.IsEmpty())
			{
				return;
			}
		}
		gameObject.SetActive(false);
		// Swap fires with the last entered item while the pointer is still over it; releasing over the
		// source itself, or after moving off every item, does nothing.
		if (dragItem != hoverItem && hoverItem != null && evtData.pointerEnter != null && evtData.pointerEnter.transform.IsChildOf(hoverItem.transform))
		{
			Evt.Ins.Fire(GameEvent.OnSwapDragableItem.ToString(), dragItem, hoverItem);
		}
	}

}
