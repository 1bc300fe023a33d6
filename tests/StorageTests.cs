using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using CydaFen;

/// <summary>J6 loot crates and storage chests, J7 crafting stations: the player stands before the object
/// (placed on the home land as LandCrl places a new one), looks down at it and taps the HUD's interact button.</summary>
public class StorageTests
{
    static void Give(ObjID id, int amount)
    {
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), amount);
    }

    /// <summary>Moves the player to a spot with no land object (trees, rocks at random) near the place before it.</summary>
    static void StandClear()
    {
        Transform player = LandCrl.Ins.mainCharTF;
        for (float x = 0f; ; x += 4f)
        {
            Vector3 p = new Vector3(x, player.position.y, player.position.z);
            bool clear = true;
            foreach (LandObj o in LandView.Ins.GetListLandObj())
                clear &= Vector3.Distance(o.landObjCrl.transform.position, p + new Vector3(0f, 0f, 1.5f)) > 4f;
            if (clear) { player.position = p; return; }
        }
    }

    /// <summary>A new land object on the home map, `distance` m in front of the player.</summary>
    static BaseSave Place(ObjID id, float distance, float right = 0f)
    {
        Transform player = LandCrl.Ins.mainCharTF;
        BaseSave bs = GameUtil.Ins.CreateEmptyBS(id);
        GameObject go = LandView.Ins.CreateGO(bs);
        go.transform.position = player.position + new Vector3(right, 0f, distance);
        LandView.Ins.NotifyLandObjCrl(go, bs);
        LandCrl.Ins.GetCurrentMapSave().AddSave(bs);
        return bs;
    }

    /// <summary>Puts the object before the player at a clear spot, looks down at it (once a start: the pitch adds
    /// up) and taps the HUD's interact button, which names the interaction.</summary>
    static BaseSave Open(ObjID id, float distance, string interaction, bool look = true)
    {
        StandClear();
        BaseSave bs = Place(id, distance);
        Host.Run(look ? "look 0 -180" : "wait 0.5");
        Assert.Contains("Text \"" + interaction + "\"", Host.Run("screen"));
        Host.Run("tap btnInteract");
        return bs;
    }

    static BaseSave Saved(ObjID id)
    {
        return PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave.Find(b => b.objID == id);
    }

    static SlotSave Input(BaseSave station) { return SavePropUtil.Ins.GetListProductionInputSlot(station)[0]; }

    static SlotSave Output(BaseSave station) { return SavePropUtil.Ins.GetProductionOutputSlot(station); }

    static int Coins()
    {
        return PlayerSave.Ins.GetPlayerCoin().Get<int>();
    }

    /// <summary>Quits (the game saves) and starts again on the same save: the world map.</summary>
    static void Restart(string prefs)
    {
        Host.Run("quit");
        Host.Start(prefs);
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
    }

    [Fact]
    public void ChestTakesItemsInAndOutAndCrateLootGoesToTheInventoryByDragAndTakeAll()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        Give(ObjID.PineLog, 5);
        Open(ObjID.SmallWareHouse, 2f, "Storage");
        List<SlotSave> chestSlots = StorageCrl.Ins.listStorageSlots;
        Assert.Equal(10, chestSlots.Count);
        Host.Run("drag itemContainer/#1 container/#0");
        Assert.Equal(5, chestSlots[0].GetAmount());
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
        Host.Run("drag container/#0 itemContainer/#2");
        Assert.True(chestSlots[0].IsEmpty());
        Assert.Equal(5, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
        Host.Run("drag itemContainer/#2 container/#1");
        Host.Run("tap BasicView/btnClose");

        Open(ObjID.SupplyCrate, 1.5f, "Loot", false);
        Host.Run("wait 3"); // the loot animation
        Assert.Contains("storageName \"SupplyCrate\"", Host.Run("screen"));
        List<SlotSave> loot = StorageCrl.Ins.listStorageSlots;
        var want = new Dictionary<ObjID, int>();
        foreach (SlotSave s in loot)
            want[s.ContentSave.objID] = want.GetValueOrDefault(s.ContentSave.objID) + s.GetAmount();
        Assert.NotEmpty(want);
        ObjID first = loot[0].ContentSave.objID;
        int firstAmount = loot[0].GetAmount();
        Host.Run("drag container/#0 itemContainer/#3");
        Assert.True(loot[0].IsEmpty());
        Assert.Equal(firstAmount, InventoryCrl.Ins.GetCountFor(first));
        Host.Run("tap btnTakeAll");
        Assert.True(loot.TrueForAll(s => s.IsEmpty()));
        string screen = Host.Run("screen");
        Assert.DoesNotContain("Icon", screen.Substring(screen.IndexOf("StorageView")));

        Restart(prefs);
        foreach (KeyValuePair<ObjID, int> item in want)
            Assert.Equal(item.Value, InventoryCrl.Ins.GetCountFor(item.Key)); // the chest kept the 5 logs
        Assert.True(SavePropUtil.Ins.GetListLootSlot(Saved(ObjID.SupplyCrate)).TrueForAll(s => s.IsEmpty()));
        SlotSave kept = SavePropUtil.Ins.GetListStorageSlot(Saved(ObjID.SmallWareHouse))[1];
        Assert.Equal((ObjID.PineLog, 5), (kept.ContentSave.objID, kept.GetAmount()));
    }

    /// <summary>An elite crate takes the ID card it needs at the first open only; it opens again without one.</summary>
    [Fact]
    public void ACrateThatNeedsAnItemTakesItOnlyAtTheFirstOpen()
    {
        Host.Start(TempPrefs.New());
        Give(ObjID.IDCard, 1);
        Open(ObjID.EliteCrate, 1.5f, "Loot");
        Host.Run("wait 3"); // the loot animation
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.IDCard));
        Host.Run("tap BasicView/btnClose");
        Host.Run("tap btnInteract");
        string screen = Host.Run("screen");
        Assert.DoesNotContain("Need ID Card", screen);
        Assert.Contains("storageName \"EliteCrate\"", screen);
    }

    /// <summary>A new campfire's view with logs in its fuel slot and raw meat in its input (inventory slots 1, 2).</summary>
    static BaseSave LightCampfire(int logs, int meat)
    {
        Give(ObjID.PineLog, logs);
        Give(ObjID.RawMeat, meat);
        BaseSave fire = Open(ObjID.CampFire, 1.5f, "Production");
        Host.Run("drag itemContainer/#1 fuelSlotDragItem");
        Host.Run("drag itemContainer/#2 materialContainer/#0");
        return fire;
    }

    /// <summary>The lines of the screen under the first object of that name.</summary>
    static string Block(string screen, string name)
    {
        string[] lines = screen.Split('\n');
        int at = System.Array.FindIndex(lines, l => l.Trim() == name || l.Trim().StartsWith(name + " "));
        Assert.True(at >= 0, name + " not on the screen");
        int indent = lines[at].Length - lines[at].TrimStart().Length;
        var sb = new System.Text.StringBuilder();
        for (int i = at + 1; i < lines.Length && lines[i].Length - lines[i].TrimStart().Length > indent; i++)
            sb.Append(lines[i].Trim()).Append('\n');
        return sb.ToString();
    }

    static void AssertOutput(BaseSave fire, int cooked)
    {
        SlotSave output = Output(fire);
        Assert.Equal((ObjID.CookedMeat, cooked), (output.ContentSave.objID, output.GetAmount()));
        Assert.Contains("Icon <CookedMeat>\nAmount \"" + cooked + "\"", Block(Host.Run("screen"), "outputSlotDragItem"));
    }

    [Fact]
    public void CampfireCooksRawMeatWithLogsAfterTheRecipesTimeAlsoWhileTheGameIsClosed()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        BaseSave fire = LightCampfire(3, 3);
        Host.Run("wait 115");
        Assert.True(Output(fire).IsEmpty());
        Host.Run("wait 10");
        AssertOutput(fire, 1);
        Assert.Contains("Icon <RawMeat>\nAmount \"2\"", Block(Host.Run("screen"), "materialContainer"));

        Host.Run("tap BasicView/btnClose");
        Restart(prefs);
        // The game was closed 130 s ago.
        SavePropUtil.Ins.SetLastTime(Saved(ObjID.CampFire), GameUtil.Ins.GetCachedNetTime() - 130);
        Host.Run("tap btnEnter");
        Host.Run("wait 5");
        Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        LandCrl.Ins.mainCharTF.position = LandView.Ins.GetGOOnLand(Saved(ObjID.CampFire)).transform.position - new Vector3(0f, 0f, 1.5f);
        Host.Run("look 0 -180");
        Host.Run("tap btnInteract");
        AssertOutput(Saved(ObjID.CampFire), 2);
        Assert.Equal(1, Input(Saved(ObjID.CampFire)).GetAmount());
    }

    /// <summary>Berries put in for the half-cooked meat start the tea's 120 s from nothing; time the game then
    /// misses burns the second log out and on into the third, which is taken from the slot.</summary>
    [Fact]
    public void ANewRecipeStartsFromNothingAndMissedTimeTakesTheLogItBurns()
    {
        Host.Start(TempPrefs.New());
        BaseSave fire = LightCampfire(3, 1);
        Host.Run("wait 60");
        Give(ObjID.Berry, 1);                                  // into the logs' emptied cell
        Host.Run("drag itemContainer/#1 materialContainer/#0"); // the meat comes back out
        Host.Run("wait 65");
        Assert.True(Output(fire).IsEmpty());
        SavePropUtil.Ins.SetLastTime(fire, GameUtil.Ins.GetCachedNetTime() - 130);
        Host.Run("wait 2");                                    // the tea's 120 s outlast the second log's rest
        Assert.Equal((ObjID.BerryTea, 1), (Output(fire).ContentSave.objID, Output(fire).GetAmount()));
        Assert.True(SavePropUtil.Ins.GetProductionFuelSlot(fire).IsEmpty());
    }

    [Fact]
    public void RecipesDialogListsTheCampfireRecipesAndSkipPaysCoinsToFinishAtOnce()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        BaseSave fire = LightCampfire(1, 2);
        Host.Run("tap btnRecipe");
        string recipes = Block(Host.Run("screen"), "DialogRecipes(Clone)");
        foreach (string r in new[] { "RawMeat>|CookedMeat", "Berry>|BerryTea", "Carrot>|CarrotSoup" })
            Assert.Contains("Icon <" + r.Replace("|", "\nAmount \"1\"\nsampleIngredient(Clone)\nIcon <"), recipes);
        Host.Run("tap DialogRecipes(Clone)/btnClose");

        Host.Run("wait 2");
        int coins = Coins();
        // About two minutes left: 1 whole minute, 2 coins.
        Assert.Contains("skipCoinAmount \"2\"", Host.Run("screen"));
        Host.Run("tap btnSkip");
        Assert.Equal(coins - 2, Coins());
        AssertOutput(fire, 1);

        Restart(prefs);
        Assert.Equal(coins - 2, Coins());
        Assert.Equal(1, Output(Saved(ObjID.CampFire)).GetAmount());
        Assert.Equal(1, Input(Saved(ObjID.CampFire)).GetAmount());
    }

    /// <summary>Another station's background check (here a new campfire's first) must not make a drag into the
    /// open station's slot be checked against the other station's slots.</summary>
    [Fact]
    public void DragIntoTheOpenStationWorksAfterAnotherStationsCheck()
    {
        Host.Start(TempPrefs.New());
        Give(ObjID.RawMeat, 2);
        BaseSave open = Open(ObjID.CampFire, 1.5f, "Production");
        Place(ObjID.CampFire, 1.5f, 5f);
        Host.Run("drag itemContainer/#1 materialContainer/#0");
        Assert.Equal(2, Input(open).GetAmount());
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.RawMeat));
    }

    [Fact]
    public void StationRefusesItemsInTheWrongSlotAndSkipWithoutEnoughCoins()
    {
        Host.Start(TempPrefs.New());
        Give(ObjID.PineLog, 1);
        Give(ObjID.RawMeat, 1);
        BaseSave fire = Open(ObjID.CampFire, 1.5f, "Production");
        Host.Run("drag itemContainer/#2 fuelSlotDragItem"); // meat burns not
        Host.Run("drag itemContainer/#1 materialContainer/#0"); // no campfire recipe takes logs
        Assert.True(SavePropUtil.Ins.GetProductionFuelSlot(fire).IsEmpty());
        Assert.True(Input(fire).IsEmpty());
        Host.Run("drag itemContainer/#1 fuelSlotDragItem");
        Host.Run("drag itemContainer/#2 materialContainer/#0");
        Host.Run("wait 2");
        PlayerSave.Ins.MinusCoin(Coins() - 1);
        Host.Run("tap btnSkip");
        Assert.Contains("Insufficient coin", Host.Run("screen"));
        Assert.Equal(1, Coins());
        Assert.True(Output(fire).IsEmpty());
    }
}
