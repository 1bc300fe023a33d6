/*
 * Exercises the inventory through the screen text that Host prints: opening the starting gift box,
 * moving, swapping, splitting and deleting items, slot rules and backpack cells, hunger and
 * thirst, levelling from exp, and the gift box given to a stuck player. Cells reads the grid back
 * from that text. Tests that restart on the same prefs file check that the changes reached the
 * save.
 */
using System.Collections.Generic;
using System.IO;
using CydaFen;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InventoryTests
{
    /// <summary>The inventory grid's cells as the screen shows them, in order: each cell's lines joined.</summary>
    static List<string> Cells()
    {
        // The screen lists "itemContainer" and then each cell as a line starting with
        // "InventoryItem(Clone)", followed by its detail lines indented at least ten spaces; the
        // first line of any other shape ends the grid.
        var cells = new List<string>();
        bool inGrid = false;
        foreach (string line in Host.Run("screen").Split('\n'))
        {
            // The raw line keeps its indent for the detail-line test, while l is the trimmed copy
            // used for matching.
            string l = line.Trim();
            if (l == "itemContainer") { inGrid = true; continue; }
            if (!inGrid) continue;
            if (l.StartsWith("InventoryItem(Clone)")) cells.Add(l);
            else if (line.StartsWith("          ")) cells[cells.Count - 1] += " " + l;
            else break;
        }
        return cells;
    }

    static void OpenGiftBox()
    {
        Host.Run("tap btnInventory");
        Host.Run("tap itemContainer/#0");
        Host.Run("tap btnUse");
        Host.Run("tap btnOpen");
    }

    [Fact]
    public void GiftBoxItemsAreMovedSwappedSplitDeletedAndRenamedIntoTheSave()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        Host.Run("tap btnInventory");
        Assert.Contains("Icon <SurvivorGiftBox>", Cells()[0]);
        Assert.Contains("btnUse [button off]", Host.Run("screen"));  // nothing selected yet
        Host.Run("tap itemContainer/#0");
        Host.Run("tap btnUse");
        string dialog = Host.Run("screen");
        Assert.Contains("title \"Survivor gift box\"", dialog);
        Host.Run("tap btnOpen");
        List<string> cells = Cells();
        // The box fills the first three cells with 20 limestone, 20 logs and the bat.
        Assert.Contains("Icon <LimeStone> Amount \"20\"", cells[0]);
        Assert.Contains("Icon <PineLog> Amount \"20\"", cells[1]);
        Assert.Contains("Icon <WoodBat>", cells[2]);

        Host.Run("drag itemContainer/#0 itemContainer/#5");   // move to an empty cell
        Host.Run("drag itemContainer/#1 itemContainer/#5");   // swap with a full one
        // After both drags cell 0 is empty, the limestone sits in cell 1 and the logs in cell 5.
        cells = Cells();
        Assert.DoesNotContain("Icon", cells[0]);
        Assert.Contains("Icon <LimeStone>", cells[1]);
        Assert.Contains("Icon <PineLog>", cells[5]);

        Host.Run("tap itemContainer/#1");
        Host.Run("tap btnSplit");                            // 20 -> 10 here, 10 in the first empty cell
        cells = Cells();
        // Cell 0 was emptied by the first drag, so the split half lands there.
        Assert.Contains("Icon <LimeStone> Amount \"10\"", cells[0]);
        Assert.Contains("Icon <LimeStone> Amount \"10\"", cells[1]);

        Host.Run("tap itemContainer/#5");
        Host.Run("tap btnDelete");
        Assert.Contains("DialogConfirm", Host.Run("screen"));
        // Delete asks for confirmation first, and only btnYes removes the logs.
        Host.Run("tap btnYes");
        Assert.DoesNotContain("PineLog", string.Join(" ", Cells()));

        Host.Run("type inputName Bob");
        // The rename and the equip happen before quitting, so the restart can check that both came
        // from the save.
        Host.Run("drag itemContainer/#2 mainWeapon");
        Host.Run("quit");

        Host.Start(prefs);
        Host.Run("tap btnInventory");
        string screen = Host.Run("screen");
        Assert.Contains("inputName input \"Bob\"", screen);
        cells = Cells();
        Assert.Contains("Icon <LimeStone> Amount \"10\"", cells[0]);
        Assert.Contains("Icon <LimeStone> Amount \"10\"", cells[1]);
        // The text after "mainWeapon <Cell>" holds the weapon slot; the bat there gives atkValue
        // 20, and moving it back to a grid cell must drop that to 0.
        Assert.Contains("Icon <WoodBat>", screen.Split("mainWeapon <Cell>")[1]);
        Assert.Contains("atkValue \"20\"", screen);
        Assert.DoesNotContain("PineLog", screen);
        Host.Run("drag mainWeapon itemContainer/#2");
        Assert.Contains("atkValue \"0\"", Host.Run("screen"));
    }

    /// <summary>The finger drags a stone over cell 5, moves off the cells and lets go there: nothing moves.</summary>
    [Fact]
    public void ADragLetGoOffTheCellsMovesNothing()
    {
        Host.Start(TempPrefs.New());
        OpenGiftBox();
        GameObject from = Commands.Find("itemContainer/#0"), over = Commands.Find("itemContainer/#5");
        // off is 2000 units above cell 5, clear of the grid.
        Vector2 a = from.transform.position, b = over.transform.position, off = b + new Vector2(0f, 2000f);
        EventSystem.PointerDown(from, a);
        EventSystem.PointerMove(from, a + new Vector2(20f, 0f));
        EventSystem.PointerMove(over, b);
        // The last move and the release carry no target object, so the drop lands on nothing and
        // the stone must stay in cell 0.
        EventSystem.PointerMove(null, off);
        EventSystem.PointerUp(null, off);
        List<string> cells = Cells();
        Assert.Contains("Icon <LimeStone>", cells[0]);
        Assert.DoesNotContain("Icon", cells[5]);
    }

    [Fact]
    public void SlotRulesKeepItemsOutOfWrongSlotsAndABackpackOpensItsCells()
    {
        Host.Start(TempPrefs.New());
        OpenGiftBox();
        Host.Run("drag itemContainer/#1 hat");                 // a log is no hat
        Assert.Contains("Icon <PineLog>", Cells()[1]);
        Host.Run("drag itemContainer/#2 mainWeapon");
        string screen = Host.Run("screen");
        Assert.Contains("atkValue \"20\"", screen);
        Assert.DoesNotContain("Icon", Cells()[2]);

        // The backpack lands in cell 2, which was freed when the bat was equipped; the test drags
        // it from there.
        InventoryCrl.Ins.AddToInventory(new ResourcePack(ObjID.BasicBackpack, 1));
        Host.Run("tap btnClose");
        Host.Run("tap btnInventory");
        // Before the backpack is worn, cell 10 carries DisableMask.
        Assert.Contains("DisableMask", Cells()[10]);
        Host.Run("drag itemContainer/#2 backpack");
        List<string> cells = Cells();
        // Wearing it opens cells 10 to 14, five in all, while cell 15 stays masked.
        for (int i = 10; i < 15; i++)
            Assert.DoesNotContain("DisableMask", cells[i]);
        Assert.Contains("DisableMask", cells[15]);

        Host.Run("drag backpack itemContainer/#10");           // not into its own cells
        Assert.Contains("Can not put backpack in this slot", Host.Run("screen"));
        // The refused drop keeps the backpack in its slot and shows a notice that btnOK dismisses.
        Assert.Contains("Icon <BasicBackpack>", Host.Run("screen").Split("backpack <Cell>")[1]);
        Host.Run("tap btnOK");

        Host.Run("drag mainWeapon itemContainer/#0");          // the stone can't go back as a weapon
        Assert.Contains("Icon <LimeStone>", Cells()[0]);
        // A log is put into a backpack cell, so that taking the backpack off with an item inside
        // can be checked.
        Host.Run("drag itemContainer/#1 itemContainer/#10");
        Host.Run("drag backpack itemContainer/#3");            // taken off with a log still inside
        cells = Cells();
        Assert.Contains("Icon <BasicBackpack>", cells[3]);
        Assert.Contains("Icon <PineLog>", cells[10]);
        Assert.Contains("Lock", cells[10]);                    // kept, but locked
    }

    [Fact]
    public void HungerAndThirstFallOverTimeAndFoodAndDrinkRefillThem()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        Host.Run("wait 100");                                   // 0.08 a second each
        Host.Run("tap btnInventory");
        string screen = Host.Run("screen");
        // 100 seconds at 0.08 takes 8 from each value, giving 92.
        Assert.Contains("hungerValue \"92\"", screen);
        Assert.Contains("thirstValue \"92\"", screen);

        InventoryCrl.Ins.AddToInventory(new ResourcePack(ObjID.Berry, 3));
        InventoryCrl.Ins.AddToInventory(new ResourcePack(ObjID.WaterBottle, 1));
        Host.Run("tap btnClose");
        Host.Run("tap btnInventory");
        // Cell 1 holds the berries and cell 2 the bottle, and using one berry leaves 2 of the 3.
        Host.Run("tap itemContainer/#1");
        Host.Run("tap btnUse");
        Host.Run("tap itemContainer/#2");
        Host.Run("tap btnUse");
        // Hunger is 92 + 2 = 94; thirst is 92 + 1 + 50 = 143, held at 100.
        screen = Host.Run("screen");
        Assert.Contains("hungerValue \"94\"", screen);           // berry: +2 hunger
        Assert.Contains("thirstValue \"100\"", screen);          // +1, then water +50 capped
        List<string> cells = Cells();
        Assert.Contains("Icon <Berry> Amount \"2\"", cells[1]);
        Assert.Contains("Icon <EmptyBottle>", cells[2]);        // the bottle is left
        Host.Run("quit");
        Host.Start(prefs);
        // After the restart only hunger is checked, to show the value was saved.
        Assert.Equal(94, PlayerSave.Ins.GetMainPlayerSurvialStat().GetHunger());
    }

    [Fact]
    public void ExpFromAHarvestRaisesTheLevelAndAddsASkillPoint()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        SurvialStatSave stat = PlayerSave.Ins.GetMainPlayerSurvialStat();
        stat.AddExp(95);                                        // level 2 starts at 100 (PlayerExp)
        int sp = PlayerSave.Ins.GetSkillPoint();
        Assert.Equal(1, stat.GetLevel());

        // The bush is found in the home map's save list, and its scene object is then found
        // through the land view.
        BaseSave bush = PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave.Find(b => b.objID == ObjID.BerriesBush);
        Transform bushTF = LandView.Ins.GetGOOnLand(bush).transform;
        Transform player = LandCrl.Ins.mainCharTF;
        player.position = bushTF.position + new Vector3(0, 0, -1.5f);   // the player faces +z
        Host.Run("look 0 -150");                                      // and looks down at the bush
        Host.Run("tap btnInteract");
        Host.Run("wait 5");
        // The harvest must cross the level 2 threshold; after the restart exp reads 105, so the
        // bush gave 10 on top of 95.
        Assert.Equal(2, stat.GetLevel());
        Assert.Equal(sp + 1, PlayerSave.Ins.GetSkillPoint());
        Host.Run("quit");
        Host.Start(prefs);
        Assert.Equal(105, PlayerSave.Ins.GetMainPlayerSurvialStat().GetExp());
        Assert.Equal(sp + 1, PlayerSave.Ins.GetSkillPoint());
    }

    [Fact]
    public void AStuckPlayerGetsAGiftBoxAtHomeUpToTheCap()
    {
        Host.Start(TempPrefs.New());
        // A fresh save starts with a reward count of 1, matching the box already in cell 0.
        Assert.Equal(1, PlayerSave.Ins.GetRewardGiftBoxCount().Get<int>());
        for (int round = 0; round < 2; round++)
        {
            Host.Run("tap btnInventory");
            Host.Run("tap itemContainer/#0");
            Host.Run("tap btnDelete");
            Host.Run("tap btnYes");                             // no box, no tools, nothing to make one
            Host.Run("tap btnClose");
            if (round == 1)
                PlayerSave.Ins.GetRewardGiftBoxCount().Set(3);  // the cap
            // The trip out through the world map and back into home is where the test expects the
            // new box to be handed out.
            Host.Run("tap btnWorldMap");
            Host.Run("wait 3");
            Host.Run("tap btnEnter");
            Host.Run("wait 3");
            Assert.Equal("PlayerHome", Host.Run("scene").Trim());
            Host.Run("tap btnInventory");
            // Round 0 must add a box and raise the count to 2; round 1 starts at 3 and must add
            // none.
            if (round == 0)
            {
                Assert.Contains("Icon <SurvivorGiftBox>", Cells()[0]);
                Assert.Equal(2, PlayerSave.Ins.GetRewardGiftBoxCount().Get<int>());
            }
            else
                Assert.DoesNotContain("SurvivorGiftBox", string.Join(" ", Cells()));
            Host.Run("tap btnClose");
        }
        // The count stays at 3, so reaching the cap stops new boxes without raising the count.
        Assert.Equal(3, PlayerSave.Ins.GetRewardGiftBoxCount().Get<int>());
    }
}
