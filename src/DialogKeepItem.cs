/*
 * Lets the player pick inventory items to keep and shows what keeping them costs. Start builds
 * maxSlotSize slot buttons and fills them from the active inventory slots. dicItemMapping records
 * which button shows which slot. Clicks toggle a button in and out of listKeepItem, up to a
 * configured limit, and every change recalculates the price. Watching an ad video makes one chosen
 * item free; the video is offered only when one is available and needs at least one item chosen.
 * Callers read the result through GetKeepSlots and GetKeepPrice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;
using Zero;
using System;

public class DialogKeepItem : MonoBehaviour
{
    public GameObject sampleItem;
    public MButton btnKeep;
    public MButton btnCancel;
    public MButton btnWatchVideo;
    public Text keepPrice;

    public Transform itemContainer;

    bool watchedVideo;
    int maxSlotSize = 32;
    Dictionary<GameObject, SlotSave> dicItemMapping = new Dictionary<GameObject, SlotSave>();
    List<GameObject> listItems = new List<GameObject>();
    List<GameObject> listKeepItem = new List<GameObject>();

    void Start()
    {
        listItems = new List<GameObject>();
        for (int i = 0; i < maxSlotSize; i++)
        {
            GameObject item = Instantiate(sampleItem);
            item.SetActive(true);
            Utils.SetParentRecTransformIntact(item.transform, itemContainer);
            listItems.Add(item);
            // item is declared inside the loop body, so each listener captures its own button.
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnChooseItem(item);
            });
        }

        List<SlotSave> listActiveSlotSave = InventoryCrl.Ins.GetAllActiveSlots();
        for (int i = 0; i < listItems.Count; i++)
        {
            GameObject item = listItems[i];
            // Buttons past the active slot count end the fill. Empty slots are skipped and left
            // out of dicItemMapping, so OnChooseItem ignores their buttons.
            if (i < listActiveSlotSave.Count)
            {
                SlotSave slotSave = listActiveSlotSave[i];
                if (slotSave.IsEmpty())
                {
                    continue;
                }
                dicItemMapping.Add(item, slotSave);
                Image icon = Utils.FindDeepChild(item.transform, "Icon").GetComponent<Image>();
                Text amount = Utils.FindDeepChild(item.transform, "Amount").GetComponent<Text>();
                icon.gameObject.SetActive(true);
                amount.gameObject.SetActive(true);
                icon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slotSave.ContentSave.objID);
                // A single item shows no count; stacks show their amount.
                amount.text = slotSave.GetAmount() > 1 ? slotSave.GetAmount().ToString() : string.Empty;

                DurationCfg cfg = GameUtil.Ins.GetCfg<DurationCfg>(slotSave.ContentSave);
                // Only items with a DurationCfg show the duration bar.
                if (cfg != null)
                {
                    Slider durationBar = Utils.FindDeepChild(item.transform, "DurationBar").GetComponent<Slider>();
                    durationBar.gameObject.SetActive(true);
                    float duration = SavePropUtil.Ins.GetItemDuration(slotSave.ContentSave);
                    durationBar.value = duration / durationBar.maxValue;
                }
            }
            else { break; }
        }

        btnWatchVideo.gameObject.SetActive(false);
        if (GameUtil.Ins.ShowVideoAvailable())
        {
            btnWatchVideo.gameObject.SetActive(true);
            btnWatchVideo.SetAction((wasted) =>
            {
                // With nothing chosen, the video is not started and a dialog asks the player to
                // select an item first.
                if (listKeepItem == null || listKeepItem.Count == 0)
                {
                    DialogOK dialogOK = DialogController.Ins.CreateDialogOK(Language.Ins.Get("Select item to keep first"));
                    DialogController.Ins.Show(dialogOK.transform);
                }
                else
                {
                    // The video plays only after the connection check calls back. When it
                    // completes, the button is hidden and the price is recalculated one item
                    // lower.
                    GameUtil.Ins.CheckForInternetConnection(() =>
                    {
                        GameUtil.Ins.ShowVideo(() =>
                        {
                            watchedVideo = true;
                            btnWatchVideo.button.interactable = false;
                            btnWatchVideo.gameObject.SetActive(false);
                            UpdateKeepItemPrice();
                        });
                    });
                }
            });
        }
        UpdateKeepItemPrice();
    }

    void UpdateKeepItemPrice()
    {
        int keepPrice = GetKeepPrice();
        // A price of zero or less leaves the label blank.
        if (keepPrice > 0)
        {
            this.keepPrice.text = keepPrice + string.Empty;
        }
        else
        {
            this.keepPrice.text = string.Empty;
        }
    }

    public List<SlotSave> GetKeepSlots()
    {
        List<SlotSave> listSlotSave = new List<SlotSave>();
        foreach (GameObject item in listKeepItem)
        {
            // Slots come back in the order they were chosen.
            listSlotSave.Add(dicItemMapping[item]);
        }
        return listSlotSave;
    }

    void OnChooseItem(GameObject item)
    {
        if (!dicItemMapping.ContainsKey(item)) { return; }
        if (listKeepItem.Contains(item))
        {
            HighLight(item, false);
            listKeepItem.Remove(item);
        }
        else
        {
            // Adding stops at Config.keepItemLimit; deselecting is always allowed.
            if (listKeepItem.Count >= Config.keepItemLimit.Get<int>()) { return; }
            HighLight(item, true);
            listKeepItem.Add(item);
        }
        // Keep is clickable only while at least one item is chosen.
        if (listKeepItem.Count > 0)
        {
            btnKeep.button.interactable = true;
        }
        else
        {
            btnKeep.button.interactable = false;
        }
        UpdateKeepItemPrice();
    }

    void HighLight(GameObject item, bool hl)
    {
        Utils.FindDeepChild(item.transform, "HL").gameObject.SetActive(hl);
    }

    int GetTotalKeepItemCount()
    {
        return listKeepItem.Count;
    }

    public int GetKeepPrice()
    {
        // A watched video takes one item off the count: three items chosen after a video are
        // priced as two.
        int nItem = listKeepItem.Count - (watchedVideo ? 1 : 0);
        return Config.GetKeepItemPrice(nItem);
    }
}
