/*
 * Plays harvesting and combat scenarios against the running game through Host commands, then
 * checks the inventory, the saves and the land. Each test starts from a fresh prefs file with the
 * same look applied. It picks a target with First, so no neighbour stands within 3 m, places the
 * player with StandBefore, and taps through Interact, which waits out the swing. Item counts are
 * sums over the active inventory slots, and removal is checked by finding the save object in the
 * land list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CydaFen;

/// <summary>The player's interact path (TPSView's interact button, MainCharLogic's harvest, loot, repair and
/// salvage) and the attack button's melee hit.</summary>
public class HarvestTests
{
    static void Start()
    {
        Host.Start(TempPrefs.New());
        Host.Run("look 0 -160");
    }

    /// <summary>Travels to the location with crates and zombies; its new player looks down again.</summary>
    static void EnterCrashSite()
    {
        // Entering a map is requested through the input event, and the 3 second wait lets the new
        // map load; the look is set again because the map brings a new player.
        Evt.Ins.Fire(GameEvent.Input_EnterMap.ToString(), ObjID.CrashSite, null);
        Host.Run("wait 3");
        Host.Run("look 0 -160");
    }

    static void Give(ObjID id, int amount)
    {
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), amount);
    }

    static int Count(ObjID id)
    {
        // Sums the amount in every non-empty active slot that holds the id, so a stack of 14 plus
        // a single item of the same id counts as 15.
        return InventoryCrl.Ins.GetAllActiveInventorySlots().Where(s => !s.IsEmpty() && s.ContentSave.objID == id).Sum(s => s.GetAmount());
    }

    static int Exp()
    {
        return PlayerSave.Ins.GetMainPlayerSurvialStat().GetExp();
    }

    /// <summary>The first object of the id with nothing else on the land within 3 m (objects spawn at random).</summary>
    static LandObj First(ObjID id)
    {
        // Throws if no object of the id stands clear, because First with a predicate has no
        // default.
        return LandView.Ins.GetListLandObj().First(l => l.baseSave.objID == id && IsClear(l.landObjCrl.transform.position, l));
    }

    static bool IsClear(Vector3 pos, LandObj except)
    {
        foreach (LandObj o in LandView.Ins.GetListLandObj())
        {
            // Height is zeroed so only ground distance counts: an object 2 m away and 5 m higher
            // is still too close.
            Vector3 d = o.landObjCrl.transform.position - pos;
            d.y = 0f;
            // The object itself is skipped, so a target never blocks its own check, and passing
            // null checks against every object.
            if (o != except && d.magnitude < 3f)
                return false;
        }
        return true;
    }

    static Vector2Int FreeCell()
    {
        // Rows are tried from z = -20 upward with no upper limit, with x from -10 to 10 in each
        // row; the first one-cell centre that is clear is returned.
        for (int z = -20; ; z++)
            for (int x = -10; x <= 10; x++)
                if (IsClear(LandBuilder.Ins.GetCenterPos3D(new Vector2Int(x, z), Vector2Int.one), null))
                    return new Vector2Int(x, z);
    }

    static bool OnLand(BaseSave bs)
    {
        // Matches the save object by reference, so a felled or salvaged object counts as gone once
        // its save leaves the land list.
        return LandView.Ins.GetListLandObj().Any(l => l.baseSave == bs);
    }

    /// <summary>Puts the player south of the object, where the ray of a 40 degree downward look meets its box.</summary>
    static void StandBefore(LandObj lo)
    {
        Vector3 size = lo.landObjCrl.GetComponent<BoxCollider>().size;
        // d is the distance from the box's south face, (1.5 - height/2) / tan 40°. A box 1 m high
        // gives (1.5 - 0.5) / 0.839 ≈ 1.19 m; a box 3 m high or taller gives zero or less, so the
        // 0.3 m floor applies.
        float d = Mathf.Max(0.3f, (1.5f - size.y * 0.5f) / Mathf.Tan(40f * Mathf.Deg2Rad));
        // Only z is offset, by half the box depth plus d, so the player keeps the object's x and
        // height.
        LandCrl.Ins.mainCharTF.position = lo.landObjCrl.transform.position + new Vector3(0f, 0f, -size.z * 0.5f - d);
        Host.Run("wait 0.1");
    }

    /// <summary>Taps interact and lets the animation finish; false when the button was not there.</summary>
    static bool Interact()
    {
        // Host answers "no handler" when nothing took the tap, which is how a missing interact
        // button is told apart.
        bool tapped = !Host.Run("tap btnInteract").Contains("no handler");
        Host.Run("wait 1.3");
        return tapped;
    }

    [Fact]
    public void ChoppingATreeWithAHatchetGivesLogsAndExpWearsTheHatchetAndFellsTheTree()
    {
        Start();
        Give(ObjID.StoneHatchet, 1);
        LandObj tree = First(ObjID.Tree);
        StandBefore(tree);
        Assert.Contains("Text \"Chop\"", Host.Run("screen"));

        int taps = 0;
        string screen = null;
        // The loop stops after 6 taps, once the tree leaves the land, or once the button is gone,
        // and the tree must fall on exactly the third tap.
        while (taps < 6 && OnLand(tree.baseSave) && Interact())
        {
            taps++;
            screen = Host.Run("screen");
        }
        Assert.Equal(3, taps);
        Assert.True(Count(ObjID.PineLog) > 0);
        // screen holds the view after the last tap, where the "Pine Log" pickup text must show.
        Assert.Contains("Pine Log", screen);
        Assert.True(Exp() > 0);
        SlotSave hatchet = GameUtil.Ins.GetToolFromInventory(ToolType.Chopping);
        Assert.True(SavePropUtil.Ins.GetItemDuration(hatchet.ContentSave) < GameUtil.Ins.GetCfg<DurationCfg>(ObjID.StoneHatchet).maxDuration);
        Assert.False(OnLand(tree.baseSave));
        Host.Run("wait 10");
        // After 10 seconds the tree's controller must be destroyed; Unity's == null is true for a
        // destroyed object.
        Assert.True(tree.landObjCrl == null);
    }

    [Fact]
    public void GiftBoxMaterialsCraftStoneToolsAndTheHatchetChops()
    {
        Start();
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Stone Hatchet\"");       // nothing to craft it from yet
        Assert.Contains("txtNotice \"Insufficient resources\"", Host.Run("screen"));
        Assert.Equal(0, Count(ObjID.StoneHatchet));
        Host.Run("tap BluePrintView/btnClose");
        Host.Run("tap btnInventory");
        Host.Run("tap itemContainer/#0");
        Host.Run("tap btnUse");
        Host.Run("tap btnOpen");                                 // 20 logs, 20 limestone, a bat
        Host.Run("tap InventoryView/btnClose");
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Stone Hatchet\"");
        Host.Run("tap BluePrintView/\"Stone Pickaxe\"");
        Assert.Equal(1, Count(ObjID.StoneHatchet));
        Assert.Equal(1, Count(ObjID.StonePickaxe));
        // The two tools together take 6 logs and 6 limestone from the box's 20 of each.
        Assert.Equal(14, Count(ObjID.PineLog));
        Assert.Equal(14, Count(ObjID.LimeStone));

        Give(ObjID.WoodBat, 5);                                  // the last free cells
        Host.Run("tap BluePrintView/\"Stone Spear\"");
        Assert.Contains("txtNotice \"Inventory is full\"", Host.Run("screen"));
        // A craft refused because the inventory is full must not use up any logs.
        Assert.Equal(14, Count(ObjID.PineLog));
        Assert.Equal(0, Count(ObjID.StoneSpear));

        Host.Run("tap BluePrintView/btnClose");
        LandObj tree = First(ObjID.Tree);
        StandBefore(tree);
        // The loop's work is in its condition: each pass calls Interact, and the loop ends when
        // the tree is gone, after 6 taps, or when the button disappears.
        for (int i = 0; i < 6 && OnLand(tree.baseSave) && Interact(); i++) { }
        Assert.False(OnLand(tree.baseSave));
        Assert.True(Count(ObjID.PineLog) > 14);
    }

    [Fact]
    public void RocksSticksBushesFibreAndMinesGiveTheirDrops()
    {
        Start();
        Give(ObjID.StonePickaxe, 1);
        // Each pair is a land object and the drop it must give, with up to 5 taps allowed for each
        // object.
        foreach (var c in new[] { (ObjID.Rock, ObjID.LimeStone), (ObjID.WoodStick, ObjID.PineLog), (ObjID.BerriesBush, ObjID.Berry),
                     (ObjID.PlantFiberBush, ObjID.PlantFiber), (ObjID.IronOreMine, ObjID.IronOre) })
        {
            LandObj lo = First(c.Item1);
            StandBefore(lo);
            // Exp is read before each object, so each object's own gain is checked.
            int exp = Exp();
            for (int i = 0; i < 5 && OnLand(lo.baseSave) && Interact(); i++) { }
            Assert.True(Count(c.Item2) > 0, c.Item1 + " gave no " + c.Item2);
            Assert.True(Exp() > exp, c.Item1 + " gave no exp");
            Assert.False(OnLand(lo.baseSave));
        }
    }

    [Fact]
    public void WithoutAHatchetTheTreeIsNotChopped()
    {
        Start();
        LandObj tree = First(ObjID.Tree);
        StandBefore(tree);
        Interact();
        Assert.Contains("Require Hatchet to harvest", Host.Run("screen"));
        // The tree's HP must still equal its configured maximum, showing the refused chop dealt no
        // damage.
        Assert.Equal(GameUtil.Ins.GetCfg<HPConfig>(ObjID.Tree).maxHP, SavePropUtil.Ins.GetHP(tree.baseSave));
    }

    [Fact]
    public void AHatchetAtItsLastUseBreaks()
    {
        Start();
        Give(ObjID.StoneHatchet, 1);
        SlotSave slot = GameUtil.Ins.GetToolFromInventory(ToolType.Chopping);
        // With the duration set to 1, the next chop uses up the last of it and must empty the
        // slot.
        SavePropUtil.Ins.SetItemDuration(slot.ContentSave, 1f);
        StandBefore(First(ObjID.Tree));
        Interact();
        Assert.True(slot.IsEmpty());
        Assert.Null(GameUtil.Ins.GetToolFromInventory(ToolType.Chopping));
    }

    /// <summary>Two hatchets added at once are two items: a chop wears only the one in use.</summary>
    [Fact]
    public void AChopWearsOnlyTheHatchetInUse()
    {
        Start();
        Give(ObjID.StoneHatchet, 2);
        StandBefore(First(ObjID.Tree));
        Interact();
        // Reads the remaining duration of every hatchet slot: one must still be at the maximum and
        // the other below it.
        float[] wear = InventoryCrl.Ins.GetAllActiveInventorySlots().Where(s => !s.IsEmpty() && s.ContentSave.objID == ObjID.StoneHatchet)
            .Select(s => SavePropUtil.Ins.GetItemDuration(s.ContentSave)).ToArray();
        Assert.Equal(2, wear.Length);
        Assert.Equal(GameUtil.Ins.GetCfg<DurationCfg>(ObjID.StoneHatchet).maxDuration, wear.Max());
        Assert.True(wear.Min() < wear.Max());
    }

    /// <summary>Moving the stick mid-swing ends the harvest: the impact and the callback never come.</summary>
    [Fact]
    public void MovingDuringAChopCancelsIt()
    {
        Start();
        Give(ObjID.StoneHatchet, 1);
        LandObj tree = First(ObjID.Tree);
        StandBefore(tree);
        Host.Run("tap btnInteract");
        // The stick is moved and released during the swing, and 2 seconds is longer than the 1.3 s
        // Interact waits, so a late hit would already show in the HP.
        Host.Run("move 0 -1");
        Host.Run("move 0 0");
        Host.Run("wait 2");
        Assert.Equal(GameUtil.Ins.GetCfg<HPConfig>(ObjID.Tree).maxHP, SavePropUtil.Ins.GetHP(tree.baseSave));
        Assert.Equal(0, Count(ObjID.PineLog));
    }

    [Fact]
    public void InteractingWithACrateOpensItsLoot()
    {
        Start();
        EnterCrashSite();
        Assert.Equal("CrashSite", Host.Run("scene").Trim());
        LandObj crate = First(ObjID.SupplyCrate);
        StandBefore(crate);
        Assert.Contains("Text \"Loot\"", Host.Run("screen"));
        Assert.True(Interact());
        string screen = Host.Run("screen");
        Assert.Contains("storageName \"SupplyCrate\"", screen);
        Assert.Contains("btnTakeAll", screen);
        // Opening the loot must also mark the crate's save as opened.
        Assert.True(SavePropUtil.Ins.IsLootOpened(crate.baseSave));
    }

    [Fact]
    public void RepairTakesMaterialsAndSalvageGivesSomeBack()
    {
        Start();
        // The camp fire goes on a free cell so StandBefore has nothing else nearby, and Last picks
        // the fire just added over any already on the land.
        LandCrl.Ins.AddStructure(ObjID.CampFire, Orientation.Up, FreeCell(), Quaternion.identity, Vector3.one);
        LandObj fire = LandView.Ins.GetListLandObj().Last(l => l.baseSave.objID == ObjID.CampFire);
        Give(ObjID.PineLog, 5);
        Give(ObjID.LimeStone, 5);
        Give(ObjID.PlantFiber, 1);
        int maxHP = GameUtil.Ins.GetCfg<HPConfig>(fire.baseSave).maxHP;
        // Halving the HP gives the prompt something to repair.
        SavePropUtil.Ins.SetHP(fire.baseSave, maxHP / 2);
        StandBefore(fire);
        Assert.Contains("Text \"Repair\"", Host.Run("screen"));
        Assert.True(Interact());
        Assert.Equal(maxHP, SavePropUtil.Ins.GetHP(fire.baseSave));
        // The repair took 2 of the 5 logs and the single fibre.
        Assert.Equal(3, Count(ObjID.PineLog));
        Assert.Equal(0, Count(ObjID.PlantFiber));
        Assert.Contains("-2 Pine Log", Host.Run("screen"));

        // Swaps the fire for its rubble, and the test takes the last land object to be that
        // rubble.
        LandCrl.Ins.ReplaceLandObj(fire.baseSave, GameUtil.Ins.GetCfg<ZombieAtkableCfg>(fire.baseSave).rubbleID);
        LandObj rubble = LandView.Ins.GetListLandObj().Last();
        StandBefore(rubble);
        Assert.Contains("Text \"Salvage\"", Host.Run("screen"));
        Assert.True(Interact());
        // Salvage must return logs beyond the 3 left after the repair, and must remove the rubble.
        Assert.True(Count(ObjID.PineLog) > 3);
        Assert.False(OnLand(rubble.baseSave));
    }

    /// <summary>A punch at an unaware zombie reaches CombatCrl (a stealth hit, whose floating text needs
    /// BBText3DCrl) and a bat hit wears the bat.</summary>
    [Fact]
    public void MeleeHitsDamageTheZombie()
    {
        Start();
        EnterCrashSite();
        LandObj z = First(ObjID.Witcher);
        // hp is read before each hit, so the damage of each hit is checked on its own.
        int hp = SavePropUtil.Ins.GetHP(z.baseSave);
        StandBefore(z);
        Host.Run("tap btnAtk");
        Host.Run("wait 1");
        Assert.True(SavePropUtil.Ins.GetHP(z.baseSave) < hp);

        hp = SavePropUtil.Ins.GetHP(z.baseSave);
        SlotSave main = InventoryCrl.Ins.GetMainWeaponSlot();
        // The slot is edited directly rather than through the view, and then OnUpdateSlotSave is
        // fired with it.
        main.ContentSave = GameUtil.Ins.CreateEmptyBS(ObjID.WoodBat);
        main.SetAmount(1);
        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), main);
        StandBefore(z);
        Host.Run("tap btnAtk");
        Host.Run("wait 1");
        Assert.True(SavePropUtil.Ins.GetHP(z.baseSave) < hp);
        // The bat's duration must drop below its maximum after the hit.
        Assert.True(SavePropUtil.Ins.GetItemDuration(main.ContentSave) < GameUtil.Ins.GetCfg<DurationCfg>(ObjID.WoodBat).maxDuration);
    }
}
