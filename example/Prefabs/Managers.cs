// Host: BootStrap's resToCreate, the persistent objects the game creates at boot (each a prefab under
// Resources "Managers/<Name>"): the managers (GlobalController, GameUtil, Invoker, ResLoader, Pool,
// DialogController, Language, DataHandler, PlayerSave, InventoryCrl, SlotCrl, ProductionCrl, StorageCrl,
// StoreCrl, AchievementCrl, SDK.SDKBoxHandler with the Sdkbox.IAP store, UnityAd, ExpCfg, GlobalEnv, the
// inactive MDebug) and the master canvas tagged MasterCanvas holding every view the game finds by name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TagFrenzy;

/// <summary>
/// Builds the objects the game creates at boot, each registered as a prefab under
/// "Managers/&lt;Name&gt;", and keeps them in Prefabs in the order they were built. Most entries
/// are a single component made through Manager&lt;T&gt;. A few also get data from Data, child
/// objects or an inactive start. The last entry is the master canvas, which nests every screen
/// under one tagged root in draw order, built by small helpers that make named UI children.
/// StoreCatalogue, added beside the store handler, lists the products for purchase once SaleCfg can
/// be read from Config.
/// </summary>
public static class Managers
{
    /// <summary>The prefabs of the last Register, in creation order (BootStrap.resToCreate).</summary>
    public static List<UnityEngine.Object> Prefabs = new List<UnityEngine.Object>();

    public static void Register()
    {
        // Each call replaces the list instead of appending to it; ConfigScene copies this list
        // into its own BootStrap's resToCreate.
        Prefabs = Build();
    }

    /// <summary>Builds the prefabs and returns them in creation order.</summary>
    static List<UnityEngine.Object> Build()
    {
        var list = new List<UnityEngine.Object>();
        list.Add(Manager<GlobalController>());
        list.Add(Manager<GameUtil>());
        list.Add(Manager<Invoker>());
        list.Add(Manager<ResLoader>());
        list.Add(Manager<Pool>());
        list.Add(Manager<DialogController>());
        // Unlike Manager<T>, this entry also sets a field: the Language component's languageData
        // is Data.Language.
        list.Add(Wire.Prefab("Managers/Language", root => root.AddComponent<Language>().languageData = Data.Language));
        list.Add(Manager<DataHandler>());
        list.Add(Manager<PlayerSave>());
        list.Add(Manager<InventoryCrl>());
        list.Add(Manager<SlotCrl>());
        list.Add(Manager<ProductionCrl>());
        list.Add(Manager<StorageCrl>());
        list.Add(Manager<StoreCrl>());
        list.Add(Manager<AchievementCrl>());
        // Mission and achievement counting and the claim badges the AchievementView asks for (AskForNotification).
        list.Add(Manager<MissionCrl>());
        // The music track by scene, shop, build mode and health; persistent, so it hears the first OnSceneLoaded.
        list.Add(Manager<EmotionCrl>());
        // The fence posts; persistent (it drops its nodes when home loads again), so it hears the home's OnSceneLoaded.
        list.Add(Manager<WallBuilder>());
        list.Add(Manager<CharacterStat>());
        // The store entry holds three components on one root; see BuildStore.
        list.Add(Wire.Prefab("Managers/SDKBoxHandler", root => BuildStore(root)));
        list.Add(Manager<UnityAd>());
        list.Add(Wire.Prefab("Managers/ExpCfg", root => root.AddComponent<ExpCfg>().expData = Data.PlayerExp));
        // GlobalEnv's references are left empty: its Cache finds the master canvas, DialogCurtain and Layer1.
        list.Add(Wire.Prefab("Managers/GlobalEnv", root => root.AddComponent<GlobalEnv>()));
        // MDebug is given its log Text child, and its root is deactivated inside the builder, so
        // this entry starts inactive.
        list.Add(Wire.Prefab("Managers/MDebug", root =>
        {
            MDebug d = root.AddComponent<MDebug>();
            d.logText = Wire.Child(root.transform, "logText", typeof(Text)).GetComponent<Text>();
            root.SetActive(false);
        }));
        // Built last. BuildMasterCanvas creates the whole UI tree under this one root.
        list.Add(Wire.Prefab("Managers/MasterCanvas", root => BuildMasterCanvas(root)));
        return list;
    }

    static GameObject Manager<T>() where T : Component
    {
        // The path comes from the type name, e.g. Manager<Pool>() registers "Managers/Pool" with a
        // root holding only what Wire.Add<T> adds.
        return Wire.Prefab("Managers/" + typeof(T).Name, root => Wire.Add<T>(root));
    }

    /// <summary>SDKBoxHandler and the store plug-in beside it, its callbacks wired to the handler (as the
    /// plug-in's inspector would). The catalogue is filled from SaleCfg's product ids once Config is loaded.</summary>
    static void BuildStore(GameObject root)
    {
        SDK.SDKBoxHandler handler = root.AddComponent<SDK.SDKBoxHandler>();
        Sdkbox.IAP iap = root.AddComponent<Sdkbox.IAP>();
        // Each IAP callback is bound to the handler method of the same role: init, product request
        // success and failure, and purchase success and failure.
        iap.onInitialized = handler.OnInitSuccess;
        iap.onProductRequestSuccess = handler.OnRequestProductSuccess;
        iap.onProductRequestFailure = handler.OnRequestProductFailed;
        iap.onSuccess = handler.OnBuySuccess;
        iap.onFailure = handler.OnBuyFailed;
        // StoreCatalogue finds the IAP with GetComponent in its Start, so it has to sit on the
        // same root as the IAP.
        root.AddComponent<StoreCatalogue>();
    }

    // ---------------------------------------------------------------- master canvas

    static GameObject Ui(Transform parent, string name, bool active = true, params Type[] components)
    {
        // Every helper below goes through this: it makes the named child with the given
        // components, adds a RectTransform if there is none so it lays out as UI, then applies the
        // requested active state.
        GameObject go = Wire.Child(parent, name, components);
        if (!(go.transform is RectTransform)) go.AddComponent<RectTransform>();
        go.SetActive(active);
        return go;
    }

    static T View<T>(Transform parent, bool active = false) where T : Component
    {
        // The child is made active and the component is added before the requested state is
        // applied. Unity therefore runs the view's Awake at once, even for the views that then
        // start hidden (the default). Only Cheater, SoundPlayer and ChangeSceneCrl are asked for
        // active=true here.
        GameObject go = Ui(parent, typeof(T).Name, true);
        T c = go.AddComponent<T>();
        go.SetActive(active);
        return c;
    }

    static MButton Btn(Transform parent, string name)
    {
        GameObject go = Ui(parent, name, true, typeof(Button));
        // This helper makes no "Text" child itself, yet BuildTPSView and the store and achievement
        // tabs read one with Find("Text").
        return Wire.Add<MButton>(go);
    }

    static Text Txt(Transform parent, string name, string text = "")
    {
        // The text is empty unless a caller passes one, as the store's loading panel does.
        Text t = Ui(parent, name, true, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject IconAmount(Transform parent, string name, params Type[] components)
    {
        // Every part is made through Ui, so the cell and its Icon and Amount children all get
        // RectTransforms. Unlike Dialogs.IconAmount, no Text child is added for a Button.
        GameObject go = Ui(parent, name, true, components);
        Ui(go.transform, "Icon", true, typeof(Image));
        Ui(go.transform, "Amount", true, typeof(Text));
        return go;
    }

    static InventoryItem Cell(Transform parent, string name)
    {
        GameObject go = Ui(parent, name);
        // A plain UI child that UIPrefabs.BuildInventoryItem turns into the InventoryItem stored
        // for one equipment slot.
        return UIPrefabs.BuildInventoryItem(go);
    }

    static void BuildMasterCanvas(GameObject root)
    {
        Dialogs.Ui(root);
        // The MasterCanvas tag is how the canvas is found later, so it has to be set on this root.
        Wire.Tag(root, Tags.MasterCanvas);
        Transform c = root.transform;

        // Created before any view, using GlobalEnv's shared name. As the first child it draws
        // beneath every later sibling.
        Ui(c, GlobalEnv.Layer1Name);

        // Children are added in draw order, back to front: the TPS view, BasicView with its six
        // panels, then the store, build, blueprint and achievement views, the drag, notice, cheat,
        // sound and scene-change objects, and finally the curtain and DialogLayer, so dialogs draw
        // above everything.
        TPSView tps = BuildTPSView(c);
        BasicView basic = View<BasicView>(c);
        Transform b = basic.transform;
        // Across this file, Wire.Fill comes after a component's explicit assignments; here it runs
        // before the six panels are added under BasicView.
        Wire.Fill(basic);
        BuildInventoryView(b);
        BuildCharacterView(b);
        BuildStorageView(b);
        BuildProductionView(b);
        BuildFinalizeView(b);
        BuildVehicleView(b);

        BuildStoreView(c);
        BuildView build = BuildBuildView(c);
        BuildBluePrintView(c);
        BuildAchievementView(c);

        DragView drag = View<DragView>(c);
        drag.img = Ui(drag.transform, "img", true, typeof(Image)).GetComponent<Image>();
        Wire.Fill(drag);

        Notice notice = View<Notice>(c);
        notice.txtNotice = Txt(notice.transform, "txtNotice");

        // The developer panel: its toggle works only where Cheater.globalCheatOn is set in the code.
        Cheater cheater = View<Cheater>(c, true);
        // cheatTF starts inactive, so the six buttons made inside it stay hidden until it is
        // turned on.
        cheater.cheatTF = Ui(cheater.transform, "cheatTF", false).transform;
        // Each name is both the child's name and a Cheater field set by reflection.
        // GetField(string) finds only public fields, so if a field is renamed or made non-public,
        // GetField returns null and the call throws.
        foreach (string name in new[] { "btnClearServerData", "btnZombieAtkNow", "btnAdd1Lv", "btnResetTutorial", "btnCheatCost", "btnGetTime" })
            typeof(Cheater).GetField(name).SetValue(cheater, Ui(cheater.cheatTF, name, true, typeof(Button)).GetComponent<Button>());
        Wire.Fill(cheater);

        SoundPlayer sound = View<SoundPlayer>(c, true);
        sound.music = Wire.Child(sound.transform, "music", typeof(AudioSource)).GetComponent<AudioSource>();
        // The music source loops its track (PlayMusic leaves looping to the source).
        sound.music.loop = true;
        sound.sound = Wire.Child(sound.transform, "sound", typeof(AudioSource)).GetComponent<AudioSource>();
        Wire.Fill(sound);

        ChangeSceneCrl change = View<ChangeSceneCrl>(c, true);
        // The fade image and loadingPart start hidden. loadingIcon lies inside loadingPart, so it
        // shows only when the part is turned on.
        change.black = Ui(change.transform, "black", false, typeof(Image)).GetComponent<Image>();
        change.loadingPart = Ui(change.transform, "loadingPart", false).transform;
        change.loadingIcon = Ui(change.loadingPart, "loadingIcon", true, typeof(Image)).GetComponent<Image>();

        // UICrl and CanvasHandler sit on the canvas root itself. CanvasHandler takes the TPS view
        // and the build view's WorldDrag made above, so those views must be built before this
        // point.
        UICrl ui = root.AddComponent<UICrl>();
        ui.layerProcessing = Ui(c, "layerProcessing").transform;
        // The Processing child starts hidden inside an active layerProcessing.
        Ui(ui.layerProcessing, "Processing", false);

        CanvasHandler handler = root.AddComponent<CanvasHandler>();
        handler.tpsView = tps.transform;
        handler.buildDrag = build.worldDrag;

        // Created inactive, just under DialogLayer, so when shown the curtain covers every view
        // but no dialog. Its name comes from GlobalEnv for the lookup the opening comment
        // describes.
        Ui(c, GlobalEnv.DialogCurtainName, false, typeof(Image));
        GameObject dialogLayer = Ui(c, "DialogLayer");
        // Being the last child, this layer draws on top; the DialogLayer tag is how it is looked
        // up.
        Wire.Tag(dialogLayer, Tags.DialogLayer);
    }

    static TPSView BuildTPSView(Transform c)
    {
        TPSView v = View<TPSView>(c);
        Transform t = v.transform;
        // The joystick and attack area are Images with HoldDownableButton rather than Buttons, and
        // the look area is a Dragable. The knob cast to RectTransform cannot fail, because Ui adds
        // one.
        v.joyStick = Ui(t, "joyStick", true, typeof(Image)).AddComponent<HoldDownableButton>();
        v.joyStickKnob = (RectTransform)Ui(v.joyStick.transform, "joyStickKnob", true, typeof(Image)).transform;
        v.lookArea = Ui(t, "lookArea", true, typeof(Image)).AddComponent<Dragable>();
        v.btnAtk = Ui(t, "btnAtk", true, typeof(Image)).AddComponent<HoldDownableButton>();
        v.btnInteract = Btn(t, "btnInteract");
        v.txtInteract = v.btnInteract.transform.Find("Text").GetComponent<Text>();
        // What the player can interact with (as HLCrl highlights): not the triggers, such as a zombie's attack bound.
        v.interactLayer = LayerMask.GetMask(CydaFen.Const.LAYERNAME_PLAYER_INTERACT, CydaFen.Const.LAYERNAME_OBJPICK,
            CydaFen.Const.LAYERNAME_ZOMBIE, CydaFen.Const.LAYERNAME_WILDLIFE);
        GameObject rows = Ui(t, "HarvestRows");
        // The harvest sample cell sits in its own HarvestRows container.
        v.harvestItemSample = IconAmount(rows.transform, "harvestItemSample");
        Wire.Fill(v);
        return v;
    }

    static void BuildInventoryView(Transform b)
    {
        InventoryView v = View<InventoryView>(b);
        v.itemContainer = Ui(v.transform, "itemContainer").transform;
        v.coinAmount = Txt(v.transform, "coinAmount");
        Wire.Fill(v);
        // Use, split and delete start off: they act on the selected cell, and nothing is selected yet.
        v.btnUse.button.interactable = false;
        v.btnSplit.button.interactable = false;
        v.btnDelete.button.interactable = false;
    }

    static void BuildCharacterView(Transform b)
    {
        CharacterView v = View<CharacterView>(b);
        Transform t = v.transform;
        v.inputName = Ui(t, "inputName", true, typeof(InputField)).GetComponent<InputField>();
        // Seven equipment cells, one InventoryItem per slot, each named after its field.
        v.hat = Cell(t, "hat");
        v.top = Cell(t, "top");
        v.bottom = Cell(t, "bottom");
        v.shoe = Cell(t, "shoe");
        v.mainWeapon = Cell(t, "mainWeapon");
        v.backpack = Cell(t, "backpack");
        v.subBackpack = Cell(t, "subBackpack");
        // The avatar preview holds no 3D item in the host; the field stays a plain filled component.
        Wire.Fill(v);
    }

    static void BuildStorageView(Transform b)
    {
        StorageView v = View<StorageView>(b);
        // No explicit children: everything StorageView holds is left to Wire.Fill.
        Wire.Fill(v);
    }

    static void BuildProductionView(Transform b)
    {
        ProductionView v = View<ProductionView>(b);
        Transform t = v.transform;
        // Both slots are Image cells with Icon, Amount and a Process slider. The fuel slot also
        // gets FuelIcon, and the output slot gets a remaining-time Text and slider. DragableItem
        // is added after the children.
        GameObject fuel = IconAmount(t, "fuelSlotDragItem", typeof(Image));
        Ui(fuel.transform, "Process", true, typeof(Slider));
        Ui(fuel.transform, "FuelIcon", true, typeof(Image));
        v.fuelSlotDragItem = fuel.AddComponent<DragableItem>();
        GameObject output = IconAmount(t, "outputSlotDragItem", typeof(Image));
        Ui(output.transform, "Process", true, typeof(Slider));
        Txt(output.transform, "TimeRemainText");
        Ui(output.transform, "SliderTimeRemain", true, typeof(Slider));
        v.outputSlotDragItem = output.AddComponent<DragableItem>();
        Wire.Fill(v);
    }

    static void BuildFinalizeView(Transform b)
    {
        FinalizeView v = View<FinalizeView>(b);
        // FinalizeCrl sits on the view's own object, beside FinalizeView.
        v.gameObject.AddComponent<FinalizeCrl>();
        GameObject sample = IconAmount(v.transform, "sampleItem", typeof(Image));
        sample.AddComponent<DragableItem>();
        Btn(sample.transform, "btn");
        // The template is hidden only after its children are built; copies of it are activated
        // when used.
        sample.SetActive(false);
        v.sampleItem = sample;
        Wire.Fill(v);
    }

    static void BuildVehicleView(Transform b)
    {
        VehicleView v = View<VehicleView>(b);
        // VehicleCrl sits beside VehicleView. The single drag slot adds a Symbol image to the Icon
        // and Amount cell.
        v.gameObject.AddComponent<VehicleCrl>();
        GameObject slot = IconAmount(v.transform, "slot", typeof(Image));
        Ui(slot.transform, "Symbol", true, typeof(Image));
        v.slot = slot.AddComponent<DragableItem>();
        Wire.Fill(v);
    }

    static void BuildStoreView(Transform c)
    {
        StoreView v = View<StoreView>(c);
        Transform t = v.transform;
        v.listPackInfo = new List<StoreView.PackInfo>();

        v.verticalList = Ui(t, "verticalList").transform;
        // One tab button per StoreTab value, named and labelled with the enum name. Each gets a
        // hidden Highlight, and only FirstPay gets a hidden SoldOut badge.
        foreach (CydaFen.StoreTab tab in Enum.GetValues(typeof(CydaFen.StoreTab)))
        {
            MButton tabBtn = Btn(v.verticalList, tab.ToString());
            tabBtn.transform.Find("Text").GetComponent<Text>().text = tab.ToString();
            Ui(tabBtn.transform, "Highlight", false, typeof(Image));
            if (tab == CydaFen.StoreTab.FirstPay)
                Ui(tabBtn.transform, "SoldOut", false, typeof(Image));
        }
        v.inboxBtn = Btn(t, "inboxBtn");
        Ui(v.inboxBtn.transform, "Highlight", false, typeof(Image));

        v.masterContent = Ui(t, "masterContent").transform;
        v.coinContent = Ui(v.masterContent, "coinContent", false).transform;
        for (int line = 1; line <= 2; line++)
        {
            Transform lineTF = Ui(v.coinContent, "Line" + line).transform;
            for (int i = 1; i <= 4; i++)
            {
                MButton cell = Btn(lineTF, "CoinPack" + ((line - 1) * 4 + i));
                Txt(cell.transform, "Cost");
                Txt(cell.transform, "Amount");
            }
        }
        // Four hidden category pages, each with Row1 to Row4 (see Rows).
        v.materialContent = Rows(v.masterContent, "materialContent");
        v.weaponContent = Rows(v.masterContent, "weaponContent");
        v.foodContent = Rows(v.masterContent, "foodContent");
        v.vehicleContent = Rows(v.masterContent, "vehicleContent");
        v.firstPayContent = Ui(v.masterContent, "firstPayContent", false).transform;
        Transform fpItems = Ui(v.firstPayContent, "ItemContainer").transform;
        // The first-pay sample item starts hidden, and its take button has an Amount text.
        IconAmount(fpItems, "SampleItem", typeof(Image)).SetActive(false);
        MButton take = Btn(v.firstPayContent, "btnTake");
        Txt(take.transform, "Amount");
        v.inboxContentTF = Ui(v.masterContent, "inboxContentTF", false).transform;
        Transform inbox = Ui(v.inboxContentTF, "ItemContainer").transform;
        // The inbox sample adds a Name text and a take button to the cell, then is hidden.
        GameObject inboxSample = IconAmount(inbox, "SampleItem", typeof(Image));
        Txt(inboxSample.transform, "Name");
        Btn(inboxSample.transform, "btnTake");
        inboxSample.SetActive(false);
        // The loading panel starts hidden and shows the fixed text "Loading...".
        v.loadingContent = Ui(t, "loadingContent", false).transform;
        Txt(v.loadingContent, "Text", "Loading...");
        v.coinValue = Txt(t, "coinValue");

        // The Samples container is inactive, so the pack templates under it never show; their own
        // children stay active.
        Transform samples = Ui(t, "Samples", false).transform;
        GameObject single = Ui(samples, "sampleSingleMatPack", true, typeof(Image));
        // PackName and Desc get LText through LTxt; the amount and price are plain Text.
        LTxt(single.transform, "PackName");
        Txt(single.transform, "PackAmount");
        LTxt(single.transform, "Desc");
        Txt(single.transform, "Price");
        Ui(single.transform, "PackIcon", true, typeof(Image));
        Btn(single.transform, "Item");
        Btn(single.transform, "btnBuy");
        v.sampleSingleMatPack = single;
        GameObject multi = Ui(samples, "sampleMulMatPack", true, typeof(Image));
        LTxt(multi.transform, "PackName");
        Ui(multi.transform, "PackIcon", true, typeof(Image));
        LTxt(multi.transform, "Desc");
        Txt(multi.transform, "Price");
        Btn(multi.transform, "btnBuy");
        Transform grid = Ui(multi.transform, "Grid").transform;
        // The multi-pack grid holds eight cells, Cell1 to Cell8, each an MButton with an Icon and
        // an Amount.
        for (int i = 1; i <= 8; i++)
        {
            MButton cell = Btn(grid, "Cell" + i);
            Ui(cell.transform, "Icon", true, typeof(Image));
            Txt(cell.transform, "Amount");
        }
        v.sampleMulMatPack = multi;
        v.samplePlaceHolder = Ui(samples, "samplePlaceHolder");
        Wire.Fill(v);
    }

    static Transform Rows(Transform parent, string name)
    {
        // The page starts hidden and its four rows start active, so turning the page on shows all
        // four.
        Transform t = Ui(parent, name, false).transform;
        for (int i = 1; i <= 4; i++)
            Ui(t, "Row" + i);
        return t;
    }

    static Text LTxt(Transform parent, string name)
    {
        Text t = Txt(parent, name);
        // LText goes on the same object as the Text it accompanies.
        t.gameObject.AddComponent<LText>();
        return t;
    }

    static BuildView BuildBuildView(Transform c)
    {
        BuildView v = View<BuildView>(c);
        Transform t = v.transform;
        // Made with Wire.Child directly rather than Ui, so this file adds no RectTransform to
        // worldDrag. Zoom is switched on here.
        v.worldDrag = Wire.Child(t, "worldDrag").AddComponent<WorldDrag>();
        v.worldDrag.isEnableZoom = true;
        BuildInspectorPanel panel = Ui(t, "buildInspectorPanel").AddComponent<BuildInspectorPanel>();
        // The variation template is a hidden Button with an MButton and an Icon. It is assigned
        // before Wire.Fill(panel), and the panel is filled before the view.
        GameObject variation = Ui(panel.transform, "sampleVariation", false, typeof(Button));
        Wire.Add<MButton>(variation);
        Ui(variation.transform, "Icon", true, typeof(Image));
        panel.sampleVariation = variation;
        Wire.Fill(panel);
        v.buildInspectorPanel = panel;
        // The touch area is an Image with HoldDownableButton, like the TPS joystick.
        v.touchArea = Ui(t, "touchArea", true, typeof(Image)).AddComponent<HoldDownableButton>();
        v.structurePanel = Ui(t, "structurePanel");
        // The structure template starts hidden and holds an Icon plus Name and Amount texts.
        GameObject sample = Ui(v.structurePanel.transform, "sampleStructure", false, typeof(Button));
        Wire.Add<MButton>(sample);
        Ui(sample.transform, "Icon", true, typeof(Image));
        Txt(sample.transform, "Name");
        Txt(sample.transform, "Amount");
        v.sampleStructure = sample;
        Wire.Fill(v);
        return v;
    }

    static void BuildBluePrintView(Transform c)
    {
        BluePrintView v = View<BluePrintView>(c);
        // The blueprint template is a hidden MButton with an Icon, a Name and a Require text.
        GameObject sample = Ui(v.transform, "sampleItem", false, typeof(Button));
        Wire.Add<MButton>(sample);
        Ui(sample.transform, "Icon", true, typeof(Image));
        Txt(sample.transform, "Name");
        Txt(sample.transform, "Require");
        v.sampleItem = sample;
        Wire.Fill(v);
    }

    static void BuildAchievementView(Transform c)
    {
        AchievementView v = View<AchievementView>(c);
        Transform t = v.transform;
        v.verticalList = Ui(t, "verticalList").transform;
        // Three tabs, each with hidden HL and Notification markers.
        foreach (string tab in new[] { "Achievements", "Missions", "Glossary" })
        {
            MButton tabBtn = Btn(v.verticalList, tab);
            tabBtn.transform.Find("Text").GetComponent<Text>().text = tab;
            Mark(tabBtn.transform, "HL");
            Mark(tabBtn.transform, "Notification");
        }
        v.contentContainer = Ui(t, "contentContainer").transform;
        for (int page = 0; page < 3; page++)
        {
            // The page name is chosen by index: 0 is AchievementPage, 1 is MissionPage, 2 is
            // GlossaryPage. Only page 0 starts active.
            Transform pageTF = Ui(v.contentContainer, page == 0 ? "AchievementPage" : page == 1 ? "MissionPage" : "GlossaryPage", page == 0).transform;
            Transform items = Ui(pageTF, "ItemContainer").transform;
            GameObject row = Ui(items, "Row", false, typeof(Image));
            Text desc = Txt(row.transform, "Desc");
            // Glossary rows get just Desc and a view button; continue skips the progress, claim,
            // slider and reward parts.
            if (page == 2)
            {
                Btn(row.transform, "btnView");
                continue;
            }
            // Progress is nested under Desc, not directly under the row.
            Txt(desc.transform, "Progress");
            Btn(row.transform, "btnClaim");
            Mark(row.transform, "Complete");
            Ui(row.transform, "Slider", true, typeof(Slider));
            Transform reward = Ui(row.transform, "Reward").transform;
            IconAmount(reward, "RewardItem");
            // Only achievement rows get three stars, each with a hidden "On" marker, plus an
            // ItemReward cell beside the RewardItem.
            if (page == 0)
            {
                Transform stars = Ui(row.transform, "Stars").transform;
                for (int i = 1; i <= 3; i++)
                    Mark(Ui(stars, "Star" + i).transform, "On");
                IconAmount(row.transform, "ItemReward");
            }
        }
        Wire.Fill(v);
    }

    /// <summary>An inactive marker image (highlight, badge, complete stamp, lit star) with a placeholder sprite
    /// named after it, so the screen shows it when the game turns it on.</summary>
    static void Mark(Transform parent, string name)
    {
        // Made inactive through Ui, with a sprite from Wire.BlankSprite under the marker's name.
        Ui(parent, name, false, typeof(Image)).GetComponent<Image>().sprite = Wire.BlankSprite(name);
    }
}

/// <summary>Host part of the store stand-in's setup: the catalogue of the plug-in lists the products the
/// game sells (SaleCfg's product ids), read once the game has loaded its Config, before the store's first answer.
/// Started from the config editor, the game loads its Config only after Finish: the store waits until then.</summary>
public class StoreCatalogue : MonoBehaviour
{
    /// <summary>
    /// Set in Start; Update relies on it being non-null, which Start checks before staying enabled.
    /// </summary>
    Sdkbox.IAP iap;

    void Start()
    {
        iap = GetComponent<Sdkbox.IAP>();
        // With no IAP, or with products already listed, the component switches itself off, so an
        // existing catalogue is never extended.
        if (iap == null || iap.products.Count > 0)
        {
            enabled = false;
            return;
        }
        // Tries once right away; if the config is not there yet, Update keeps trying each frame
        // while enabled.
        Update();
    }

    void Update()
    {
        SaleCfg sale = Config.Get<SaleCfg>(CydaFen.ObjID.Sale);
        // The IAP stays disabled while SaleCfg is missing, and Unity calls no Start or Update on a
        // disabled component, so it begins only once the list can be filled.
        iap.enabled = sale != null;
        if (sale == null)
            return;
        // Null packs are skipped. Every product gets the same price, "0.99", in "USD", whatever
        // the pack.
        foreach (SalePack pack in sale.GetAllSalePack())
            if (pack != null)
                iap.products.Add(new Sdkbox.Product(pack.globalID, "0.99", "USD"));
        // Switching off ends the retries, so the products are added once.
        enabled = false;
    }
}
