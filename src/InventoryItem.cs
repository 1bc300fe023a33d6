using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One inventory cell (prefab "UI/InventoryItem", also the character sheet's equipment cells):
/// the item's icon and amount, a duration bar for wearing items, the backpack mark on empty
/// backpack cells, and the lock, highlight and disabled looks. A tap that is not a drag runs the
/// action given to SetOnTouch.
/// </summary>
public class InventoryItem : DragableItem, IPointerClickHandler
{
    public Image icon;

    public Text amount;

    public Slider durationBar;

    /// <summary>
    /// Shown on an empty cell that belongs to the backpack.
    /// </summary>
    public GameObject bpIcon;

    public GameObject lockIcon;

    public GameObject highlight;

    /// <summary>
    /// Covers the cell while it is disabled.
    /// </summary>
    public GameObject disableMask;

    private Action actionOnTouch;

    private bool isDisable;

    public void SetIcon(Sprite sprite)
    {
        icon.sprite = sprite;
        icon.gameObject.SetActive(true);
        SetActive(bpIcon, false);
    }

    /// <summary>
    /// An amount of 1 is left blank, as in the other item lists.
    /// </summary>
    public void SetAmount(int value)
    {
        if (amount == null)
        {
            return;
        }
        amount.gameObject.SetActive(true);
        amount.text = value > 1 ? value.ToString() : string.Empty;
    }

    /// <summary>
    /// Shows the bar at the given share of the item's duration, 0 (worn out) to 1 (new).
    /// </summary>
    public void SetDuration(float percent)
    {
        if (durationBar == null)
        {
            return;
        }
        ShowDurationBar(true);
        durationBar.value = Mathf.Clamp01(percent);
    }

    public void ShowDurationBar(bool isShow)
    {
        if (durationBar != null)
        {
            durationBar.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Clears what the cell shows: icon, amount, duration bar and backpack mark.
    /// </summary>
    public void SetEmpty()
    {
        icon.sprite = null;
        icon.gameObject.SetActive(false);
        if (amount != null)
        {
            amount.text = string.Empty;
            amount.gameObject.SetActive(false);
        }
        ShowDurationBar(false);
        SetActive(bpIcon, false);
    }

    public void ShowBPIcon(bool isShow)
    {
        SetActive(bpIcon, isShow);
    }

    public void SetLock(bool isLock)
    {
        SetActive(lockIcon, isLock);
    }

    public void HighLight(bool isHighLight)
    {
        SetActive(highlight, isHighLight);
    }

    /// <summary>
    /// A disabled cell is greyed out and takes no touches, presses, drags or drops: the component
    /// is switched off, and the event system sends nothing to a disabled component.
    /// </summary>
    public void SetDisable(bool isDisable)
    {
        this.isDisable = isDisable;
        SetActive(disableMask, isDisable);
        enabled = !isDisable;
    }

    /// <summary>
    /// Replaces the previous touch action.
    /// </summary>
    public void SetOnTouch(Action action)
    {
        actionOnTouch = action;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDisable || actionOnTouch == null)
        {
            return;
        }
        actionOnTouch();
    }

    static void SetActive(GameObject widget, bool isActive)
    {
        if (widget != null)
        {
            widget.SetActive(isActive);
        }
    }
}
