/*
 * Drives a store screen with a vertical tab menu, coin packs, material, weapon, food and vehicle
 * sale packs, a first-pay offer and an inbox. Start wires every button, then either fills the
 * store at once or shows a loading panel and asks StoreCrl for IAP data, deferring the fill until
 * OnIAPRequestSuccess. That fill builds the pack grids from SaleCfg and opens the tab stored by
 * ShowTab. Menu button i in verticalList shows child i of masterContent, and the inbox button uses
 * index -1 instead. Purchases go to StoreCrl, and the OnBuy…Success methods only show notices and
 * refresh the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SDK;
public class StoreView : Crl<StoreView>
{
    public MButton btnClose;
    public Transform verticalList;
    public Transform masterContent;
    public Transform coinContent;
    public Transform materialContent;
    public Transform weaponContent;
    public Transform foodContent;
    public Transform vehicleContent;
    public Transform firstPayContent;
    public Transform loadingContent;
    public Transform inboxContentTF;
    public MButton inboxBtn;
    public Text coinValue;
    public GameObject sampleSingleMatPack;
    public GameObject sampleMulMatPack;
    public GameObject samplePlaceHolder;
    /// <summary>
    /// Menu buttons in the order of verticalList's children; OnClickMenuItem uses a button's
    /// position here as the content index to show.
    /// </summary>
    private List<MButton> listVerticalItem = new List<MButton>();
    /// <summary>
    /// Coin slots, Line1 children first and then Line2 children; slot i is priced from
    /// listCoinSale[i] and buys package i.
    /// </summary>
    private List<Transform> listCoinPacketTF = new List<Transform>();

    [System.Serializable]
    public class PackInfo
    {
        public Sprite packIcon;
        public string packID;
    }
    /// <summary>
    /// Inspector overrides of pack icons, matched by packID against a SalePack's globalID in
    /// GetSpriteForPack.
    /// </summary>
    public List<PackInfo> listPackInfo;
    /// <summary>
    /// Cast to an int and used as a child index of verticalList when the store finishes loading; it
    /// defaults to the enum's zero value unless ShowTab sets it first.
    /// </summary>
    private CydaFen.StoreTab defaultStoreTab;
    void Start()
    {
        btnClose.SetAction((w) =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.OnCloseStoreView.ToString());
            gameObject.SetActive(false);
        });
        UpdateCoinValue();
        for (int i = 0; i < verticalList.childCount; i++)
        {
            Transform child = verticalList.GetChild(i);
            MButton btnComp = child.GetComponent<MButton>();
            listVerticalItem.Add(btnComp);
            btnComp.SetAction((w) =>
            {
                OnClickMenuItem(btnComp);
            });
        }
        inboxBtn.SetAction((w) =>
        {
            OnClickMenuItem(inboxBtn);
        });
        Transform line1 = coinContent.FindDeepChild("Line1");
        Transform line2 = coinContent.FindDeepChild("Line2");
        
        foreach (Transform tf in line1)
        {
            listCoinPacketTF.Add(tf);
        }
        foreach (Transform tf in line2)
        {
            listCoinPacketTF.Add(tf);
        }
        for (int i = 0; i < listCoinPacketTF.Count; i++)
        {
            Transform coinPack = listCoinPacketTF[i];
            // The for-loop variable is shared by every iteration, so each closure needs this
            // per-iteration copy; capturing i directly would make every coin button buy with the
            // final count.
            int cpyIdx = i;
            coinPack.GetComponent<MButton>().SetAction(delegate(object w) { OnClickBuyCoinPkg(cpyIdx); });    
        }
        // Filling needs localized prices, so it waits for IAP data; until then only the loading
        // panel is visible.
        if (StoreCrl.Ins.IsInitedIAP())
        {
            OnIAPRequestSuccess();
        }
        else
        {
            ShowLoading(true);
            StoreCrl.Ins.RequestIAP();
        }
    }
    
    public void OnBuyMaterialSuccess()
    {
        Notice.Ins.ShowNotice(Language.Ins.Get("Purchase successfully. Check inbox for more info"));
    }

    private void ShowSoldOut(int menuIdx, bool show)
    {
        // menuIdx is a child index of verticalList; the SoldOut marker is turned on and the tab's
        // Button is made non-interactable.
        Transform menuItem = verticalList.GetChild(menuIdx);
        Transform soldOutIndicator = menuItem.FindDeepChild("SoldOut");
        soldOutIndicator.gameObject.SetActive(true);
        Button menuBtn = menuItem.GetComponent<Button>();
        menuBtn.interactable = false;
    }
    public void OnBuyFirstPaySuccess()
    {
        Notice.Ins.ShowNotice(Language.Ins.Get("Purchase successfully. Check inbox for more info"));
        // Marks menu item 5 sold out, then highlights and opens the inbox, where the purchased
        // items appear.
        ShowSoldOut(5, true);
        HightLight(inboxBtn.transform);
        OnClickMenuItem(inboxBtn);
    }
    private void UpdateCoinValue()
    {
        // Reads the saved coin count as an int; it is called on Start and after each coin
        // purchase, so the label is otherwise not refreshed.
        coinValue.text = PlayerSave.Ins.GetPlayerCoin().GetFast<int>().ToString();
    }
    public void OnBuyCoinSuccess(int buyValue)
    {
        Notice.Ins.ShowNotice(Language.Ins.GetFormat("You have success fully bought {0} coins", buyValue.ToString()));
        UpdateCoinValue();
    }
    void OnClickBuyCoinPkg(int idx)
    {
        StoreCrl.Ins.OnBuyCoinPackage(idx);
    }
    private void OnPressBuyMaterialPack(string globalID)
    {
        StoreCrl.Ins.OnBuyMaterialPack(globalID);
    }
    void ShowLoading(bool showLoading)
    {
        // The loading panel and the master content are kept mutually exclusive.
        masterContent.gameObject.SetActive(!showLoading);
        loadingContent.gameObject.SetActive(showLoading);
    }
    public void OnIAPRequestSuccess()
    {
        ShowLoading(false);
        // Slots are matched to listCoinSale by index; SetCoinPkgInfo leaves slots beyond the
        // configured count untouched.
        for (int i = 0; i < listCoinPacketTF.Count; i++)
        {
            SetCoinPkgInfo(listCoinPacketTF[i], i);
        }
        SaleCfg fullSaleCfg = Config.Get<SaleCfg>(CydaFen.ObjID.Sale);
        SetPackage(fullSaleCfg.listMaterialSale, materialContent); 
        SetPackage(fullSaleCfg.listWeaponSale, weaponContent); 
        SetPackage(fullSaleCfg.listFoodSale, foodContent); 
        SetPackage(fullSaleCfg.listVehicleSale, vehicleContent); 
        SetFirstPayPkg();
        // Opens the tab chosen through ShowTab, which therefore has to be called before this point
        // to take effect.
        Transform childTF = verticalList.GetChild((int)defaultStoreTab);
        MButton btnComp = childTF.GetComponent<MButton>();
        OnClickMenuItem(btnComp);
    }
    /// <summary>
    /// Lays packs out in rows of 4 slots, where each containerTF child is one row, IsPack packs
    /// take 2 slots and others take 1. When a pack would overflow a row, the row is finished with
    /// placeholders and the pack starts the next one. For example, widths 1, 2, 2 give a total of 3
    /// on row 0, then 3+2=5 &gt; 4, so 1 placeholder is added to row 0 and row 1 holds 2, and 2
    /// more placeholders finish it. An empty list pads row 0 with 4 placeholders. containerTF must
    /// have as many row children as the layout reaches.
    /// </summary>
    private void SetPackage(List<SalePack> listSalePack, Transform containerTF)
    {
        int currentPaddingCount = 0;
        const int SIZE_IN_LINE = 4;
        int currentLineIdx = 0;
        for (int i = 0; i < listSalePack.Count; i++)
        {
            SalePack salePack = listSalePack[i];
            int getCount = 1;
            if (salePack.IsPack())
            {
                getCount = 2;
            }
            // Slots the current row would use if this pack were added to it.
            int maybeMoreCount = currentPaddingCount + getCount;
            if (maybeMoreCount > SIZE_IN_LINE)
            {
                int needPadding = SIZE_IN_LINE - currentPaddingCount;
                Padding(needPadding, containerTF.GetChild(currentLineIdx));
                // The overflowing pack becomes the first content of the new row, so the count
                // restarts at its width rather than zero.
                currentPaddingCount = getCount;
                currentLineIdx++;
            }
            else
            {
                currentPaddingCount += getCount;
            }
            Transform lineTF = containerTF.GetChild(currentLineIdx);
            SetPack(listSalePack[i], lineTF);
        }
        // Fills the last row so its spacing matches full rows.
        int extraPaddingCount = SIZE_IN_LINE - currentPaddingCount;
        Padding(extraPaddingCount, containerTF.GetChild(currentLineIdx));
    }
    public void ShowTab(CydaFen.StoreTab storeTab)
    {
        defaultStoreTab = storeTab;
    }
    private void SetFirstPayPkg()
    {
        // Once first pay is done, the tab is only marked sold out and its contents and button are
        // left unbuilt.
        if (PlayerSave.Ins.IsFirstPayCompleted())
        {
            ShowSoldOut(5, true);
            return;
        }
        SalePack firstPayPack = Config.Get<SaleCfg>(CydaFen.ObjID.Sale).firstPaySale;
        Transform itemContainer = firstPayContent.FindDeepChild("ItemContainer");
        // Child 0 is a template; clones are added beside it under the same parent, and the
        // template itself is not changed.
        GameObject sampleItem = itemContainer.GetChild(0).gameObject;
        MButton buyFirstPayBtn = firstPayContent.FindDeepChild("btnTake").GetComponent<MButton>();
        for (int i = 0; i < firstPayPack.listSale.Count; i++)
        {
            ResourcePack item = firstPayPack.listSale[i];
            Transform eTF = Instantiate(sampleItem).transform;
            eTF.gameObject.SetActive(true);
            Utils.SetParent(eTF, sampleItem.transform.parent);
            Image imgItem = eTF.FindDeepChild("Icon").GetComponent<Image>();
            Text txtAmount = eTF.FindDeepChild("Amount").GetComponent<Text>();
            imgItem.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(item.objID);
            // Amounts of 1 or less are shown as blank, so only multiples show a number.
            txtAmount.text = item.amount > 1 ? item.amount + "" : string.Empty;
        }
        buyFirstPayBtn.transform.FindDeepChild("Amount").GetComponent<Text>().text = SDKBoxHandler.Ins.GetLocalizePrice(firstPayPack.globalID);

        buyFirstPayBtn.SetAction((w) =>
        {
            StoreCrl.Ins.OnPressBuyFirstPay();
        });
    }
    private void Padding(int count, Transform lineTF)
    {
        for (int i = 0; i < count; i++)
        {
            // Placeholders are parented without being activated, so they take whatever active
            // state samplePlaceHolder has.
            Transform tf = Instantiate(samplePlaceHolder).transform;
            Utils.SetParent(tf, lineTF); 
        }
    }
    private void SetPack(SalePack salePack, Transform container)
    {
        // A single-item sale uses the single template with its amount in the header; anything else
        // uses the multi template with a grid of item cells.
        if (salePack.listSale.Count == 1)
        {
            Transform packTFRes = Instantiate(sampleSingleMatPack).transform;
            Utils.SetParent(packTFRes, container);
            packTFRes.FindDeepChild("PackName").GetComponent<LText>().SetDynamicText(Language.Ins.Get(salePack.packName));
            packTFRes.FindDeepChild("PackAmount").GetComponent<Text>().text = salePack.listSale[0].amount + "";
            packTFRes.FindDeepChild("Desc").GetComponent<LText>().SetDynamicText(Language.Ins.Get(salePack.packDesc));
            packTFRes.FindDeepChild("Price").GetComponent<Text>().text = SDKBoxHandler.Ins.GetLocalizePrice(salePack.globalID);
            packTFRes.FindDeepChild("PackIcon").GetComponent<Image>().sprite = GetSpriteForPack(salePack);
            MButton btnItem = packTFRes.FindDeepChild("Item").GetComponent<MButton>();
            // Captured into a local so the detail button keeps this pack's item.
            CydaFen.ObjID currentSaleObjID = salePack.listSale[0].objID;
            btnItem.SetAction((w) =>
            {
                GameUtil.Ins.ShowItemIDetail(currentSaleObjID);
            });
            MButton buyMaterialPackBtn = packTFRes.FindDeepChild("btnBuy").GetComponent<MButton>();
            buyMaterialPackBtn.SetAction((w) =>
            {
                OnPressBuyMaterialPack(salePack.globalID);
            });
        }
        else
        {
            Transform packTFRes = Instantiate(sampleMulMatPack).transform;
            Utils.SetParent(packTFRes, container);
            packTFRes.FindDeepChild("PackName").GetComponent<LText>().SetDynamicText(Language.Ins.Get(salePack.packName));
            packTFRes.FindDeepChild("PackIcon").GetComponent<Image>().sprite = GetSpriteForPack(salePack);
            packTFRes.FindDeepChild("Desc").GetComponent<LText>().SetDynamicText(Language.Ins.Get(salePack.packDesc));
            packTFRes.FindDeepChild("Price").GetComponent<Text>().text = SDKBoxHandler.Ins.GetLocalizePrice(salePack.globalID);
            MButton buyMaterialPackBtn = packTFRes.FindDeepChild("btnBuy").GetComponent<MButton>();
            buyMaterialPackBtn.SetAction((w) =>
            {
                OnPressBuyMaterialPack(salePack.globalID);
            });

            // Grid cells are pre-made children that are reused in order, and the grid needs enough
            // of them for all cells. Stackable items take one cell showing their amount, while
            // non-stackable items take one blank cell per unit. For example, stackable A x5 plus
            // non-stackable B x2 fill cells 0..2 as A "5", B, B. Cells after the last one used are
            // hidden.
            Transform grid = packTFRes.FindDeepChild("Grid");
            // Starts at -1 so the first increment selects child 0; after the loop it holds the
            // last used cell.
            int currChildIdx = -1;
            for (int j = 0; j < salePack.listSale.Count; j++)
            {
                ResourcePack pack = salePack.listSale[j];
                InventoryInfoCfg sampleCfg = GameUtil.Ins.GetCfg<InventoryInfoCfg>(pack.objID);
                if (sampleCfg.stackable)
                {
                    currChildIdx++;
                    Transform child = grid.GetChild(currChildIdx);
                    child.gameObject.SetActive(true);
                    child.FindDeepChild("Icon").GetComponent<Image>().sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(salePack.listSale[j].objID);
                    child.FindDeepChild("Amount").GetComponent<Text>().text = salePack.listSale[j].amount + "";
                    CydaFen.ObjID saleObjID = salePack.listSale[j].objID;
                    child.GetComponent<MButton>().SetAction(delegate(object w) { GameUtil.Ins.ShowItemIDetail(saleObjID);});
                }
                else
                {
                    for (int k = 0; k < pack.amount; k++)
                    {
                        currChildIdx++;
                        Transform child = grid.GetChild(currChildIdx);
                        child.gameObject.SetActive(true);
                        child.FindDeepChild("Icon").GetComponent<Image>().sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(salePack.listSale[j].objID);
                        child.FindDeepChild("Amount").GetComponent<Text>().text = string.Empty;
                        CydaFen.ObjID saleObjID = salePack.listSale[j].objID;
                        child.GetComponent<MButton>().SetAction(delegate(object w) { GameUtil.Ins.ShowItemIDetail(saleObjID);});
                    }
                }
            }
            for (int j = currChildIdx + 1; j < grid.childCount; j++)
            {
                grid.GetChild(j).gameObject.SetActive(false);
            }
        }
    }
    private Sprite GetSpriteForPack(SalePack salePack)
    {
        // An inspector entry wins; otherwise the icon of the pack's first sale item is used.
        var packInfo = listPackInfo.Find(item => item.packID == salePack.globalID);
        if (packInfo != null)
        {
            return packInfo.packIcon;
        }
        return AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(salePack.listSale[0].objID);
    }
    void SetCoinPkgInfo(Transform coinPck, int idx)
    {
        // Reads listCoinSale on each call, so filling every slot reads the config once per slot.
        var allCoinPack = Config.Get<SaleCfg>(CydaFen.ObjID.Sale).listCoinSale;
        if (idx < allCoinPack.Count)
        {
            SalePack coinPkg = allCoinPack[idx];
            coinPck.FindDeepChild("Cost").GetComponent<Text>().text = SDKBoxHandler.Ins.GetLocalizePrice(coinPkg.globalID);
            // Shows only the first sale entry's amount as the coin count.
            coinPck.FindDeepChild("Amount").GetComponent<Text>().text = coinPkg.listSale[0].amount + " Coins";
        }
    }
    void OnClickMenuItem(MButton btnClicked)
    {
        // Stays -1 when the clicked button is not in listVerticalItem, such as the inbox button,
        // and ShowMenuContent reads that as the inbox.
        int idxClicked = -1;
        // All highlights are cleared before the clicked one is set, so exactly one menu entry is
        // highlighted.
        HightLight(inboxBtn.transform, false);
        for (int i = 0; i < listVerticalItem.Count; i++)
        {
            MButton menuItem = listVerticalItem[i];
            HightLight(menuItem.transform, false);
            if (btnClicked == menuItem)
            {
                idxClicked = i;
            }
        }
        HightLight(btnClicked.transform, true);
        ShowMenuContent(idxClicked);
    }
    void ShowMenuContent(int idx)
    {
        // Every content panel is hidden first, so only one is visible after the switch.
        foreach (Transform tfChild in masterContent)
        {
            tfChild.gameObject.SetActive(false);
        }
        if (idx == -1)//inbox btn
        {
            inboxContentTF.gameObject.SetActive(true);
            RefreshInboxItem();
        }
        else
        {
            masterContent.GetChild(idx).gameObject.SetActive(true);
        }      
    }
    public void RefreshInboxItem()
    {
        // The sample item is left in place as the clone template, and every other child of the
        // container is destroyed before the list is rebuilt from the save.
        GameObject inboxItemSample = inboxContentTF.FindDeepChild("SampleItem").gameObject;
        Transform inboxContent = inboxContentTF.FindDeepChild("ItemContainer");
        foreach (Transform tfItem in inboxContent)
        {
            if (tfItem.gameObject != inboxItemSample)
            {
                Destroy(tfItem.gameObject);
            }
        }
        List<InboxItemSave> listItems = PlayerSave.Ins.GetListInboxItems();
        foreach (InboxItemSave item in listItems)
        {
            DetailInfoCfg sampleCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(item.objID);
            Transform itemRes = Instantiate(inboxItemSample).transform;
            itemRes.gameObject.SetActive(true);
            Utils.SetParent(itemRes, inboxContent);
            Image imgItem = itemRes.FindDeepChild("Icon").GetComponent<Image>();
            Text txtAmount = itemRes.FindDeepChild("Amount").GetComponent<Text>();
            Text txtName = itemRes.FindDeepChild("Name").GetComponent<Text>();
            MButton takeBtn = itemRes.FindDeepChild("btnTake").GetComponent<MButton>();
            imgItem.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(item.objID);
            txtAmount.text = string.Format("x {0}", item.amount.Get<int>());
            txtName.text = Language.Ins.Get(sampleCfg.name);

            // Each button takes the InboxItemSave it was created for. This method does not refresh
            // the list after taking, so the owner of that call has to call RefreshInboxItem again.
            takeBtn.SetAction((w) =>
            {
                StorageCrl.Ins.TakeItemFromInbox(item);
            });
        }
    }
    void HightLight(Transform tf, bool highlight = false)
    {
        // Needs a "Highlight" child somewhere under tf. The parameter defaults to false, so a call
        // with one argument removes the highlight.
        tf.FindDeepChild("Highlight").gameObject.SetActive(highlight);
    }
}
