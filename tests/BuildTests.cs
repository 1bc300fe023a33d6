/*
 * Drives build mode on the home land through the host's text commands (taps, drags, waits, screen
 * dumps) and checks the results against the player save, the occupied cells and the placed
 * GameObjects. Each test starts the host on a fresh prefs path and puts blueprints and materials
 * straight into the save and inventory, then works the blueprint list, the build view and its
 * top-view camera. Top-view taps are aimed by projecting a ground point through that camera to
 * screen coordinates, so the tapped cell is the one under that point. Some tests add occupied
 * cells or fire game events directly to reach states the UI would take longer to build.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CydaFen;

/// <summary>Build mode at home (J8), finalize (J9), repair and salvage (J10), through the HUD, the blueprint
/// list, the build view's buttons and taps on its top view.</summary>
public class BuildTests
{
    /// <summary>
    /// Returns the prefs path so a test can restart the host on the same save, as the wall test
    /// does.
    /// </summary>
    static string Start()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        return prefs;
    }

    /// <summary>
    /// Adds amount of an empty base save of the item to the inventory directly, with no UI
    /// involved.
    /// </summary>
    static void Give(ObjID id, int amount)
    {
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), amount);
    }

    /// <summary>The structures saved on the home land.</summary>
    static List<BaseSave> Land(ObjID id)
    {
        // Reads the PlayerHome map save, not the scene, so it reflects what would be saved even if
        // the placed object differs.
        return PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave.FindAll(bs => bs.objID == id);
    }

    static GameObject Placed(BaseSave bs)
    {
        // The GameObject LandView holds for a save; tests compare its transform with the saved
        // position.
        return LandView.Ins.GetGOOnLand(bs);
    }

    /// <summary>Taps the build view's top view where it shows the ground point (the camera glides there first).</summary>
    static string TapTopView(Vector3 ground)
    {
        // The wait comes before the projection so the camera has settled; a point projected
        // mid-glide would land on the wrong cell once the camera stops.
        Host.Run("wait 1");
        Vector3 s = LandBuilder.Ins.topViewCam.WorldToScreenPoint(ground);
        // Invariant culture writes the coordinates with a decimal point whatever the machine's
        // culture.
        return Host.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap touchArea {0} {1}", s.x, s.y));
    }

    /// <summary>
    /// Camp fire cost is 5 logs, 5 limestone and 1 fibre each: three fires' worth with two built
    /// leaves 5 logs and 1 fibre, as the first test checks.
    /// </summary>
    static void GiveCampFires(int n)
    {
        Give(ObjID.PineLog, 5 * n);
        Give(ObjID.LimeStone, 5 * n);
        Give(ObjID.PlantFiber, n);
    }

    /// <summary>The Gunsmith bench workshop's blueprint and materials.</summary>
    static void GiveWorkshop()
    {
        // AddBluePrint skips the skill-point purchase the blueprint list would otherwise ask for.
        PlayerSave.Ins.AddBluePrint(ObjID.GunSmithBenchWorkShop);
        Give(ObjID.PinePlank, 15);
        Give(ObjID.IronBar, 20);
        Give(ObjID.Bolts, 20);
    }

    /// <summary>The Workbench's blueprint and materials for n of them.</summary>
    static void GiveWorkbenches(int n)
    {
        PlayerSave.Ins.AddBluePrint(ObjID.WorkBench);
        Give(ObjID.PinePlank, 15 * n);
        Give(ObjID.IronBar, 10 * n);
        Give(ObjID.StoneBrick, 4 * n);
        Give(ObjID.ScrapMetal, 4 * n);
    }

    /// <summary>The centre of the first free cell from p on, going +x (trees and rocks take cells too).</summary>
    static Vector3 Free(Vector3 p)
    {
        // Steps 1 unit along +x per try with y and z unchanged; the loop ends only when
        // GetCellCoord maps p to a cell not in the occupied list.
        while (LandCrl.Ins.GetListOccupiedCells().Contains(LandBuilder.Ins.GetCellCoord(p)))
            p.x += 1f;
        return p;
    }

    static int Posts()
    {
        // FindObjectsOfTypeAll also returns inactive objects and prefab assets; scene.IsValid
        // drops the assets, so only column posts in a loaded scene are counted.
        return Resources.FindObjectsOfTypeAll<GameObject>().Count(g => g.scene.IsValid() && g.name.StartsWith("ScrapMetalWall_Column"));
    }

    /// <summary>The player stands dist in front (-z) of the object and looks down at it.</summary>
    static void StandBefore(GameObject go, float dist, float lookDown)
    {
        // Identity rotation faces +z, so the object placed dist ahead on z is straight in front;
        // the look command then pitches down by lookDown.
        Transform player = LandCrl.Ins.mainCharTF;
        player.position = go.transform.position - new Vector3(0f, 0f, dist);
        player.rotation = Quaternion.identity;
        Host.Run("look 0 " + (-lookDown));
        Host.Run("wait 1");
    }

    [Fact]
    public void BlueprintListPlacesStructuresForTheirMaterialsUntilTheLimit()
    {
        Start();
        GiveCampFires(3);
        Host.Run("tap btnBluePrint");
        Assert.Contains("Name \"Camp Fire\"", Host.Run("screen"));
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Assert.Contains("btnConfirm [button]", Host.Run("screen"));

        // Two confirms build two fires at different positions, so each confirm moves the
        // suggestion on to a new place.
        Host.Run("tap btnConfirm");
        Host.Run("tap btnConfirm");
        List<BaseSave> fires = Land(ObjID.CampFire);
        Assert.Equal(2, fires.Count);
        Assert.NotEqual(SavePropUtil.Ins.GetPosition(fires[0]), SavePropUtil.Ins.GetPosition(fires[1]));
        // 15 logs were given and two fires cost 10.
        Assert.Equal(5, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
        Assert.Equal(1, InventoryCrl.Ins.GetCountFor(ObjID.PlantFiber));

        // CampFire's limit is 2: the third is refused and costs nothing.
        Host.Run("tap btnConfirm");
        Assert.Contains("Buil limit have been reached", Host.Run("screen"));
        Assert.Equal(2, Land(ObjID.CampFire).Count);
        Assert.Equal(5, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
    }

    [Fact]
    public void ABlueprintIsLearnedForSkillPointsOnceItsLevelIsReachedAndThenBuilt()
    {
        Start();
        // Baseline points, compared after the refused tap and again after learning.
        int sp = PlayerSave.Ins.GetSkillPoint();
        Host.Run("tap btnBluePrint");
        Assert.Contains("Name \"Small trunk\"\n      Require \"Lv 2  SP 1\"", Host.Run("screen"));
        Host.Run("tap BluePrintView/\"Small trunk\"");             // level 1: refused, nothing spent
        Assert.Contains("txtNotice \"Require level 2\"", Host.Run("screen"));
        Assert.DoesNotContain(ObjID.SmallWareHouse, PlayerSave.Ins.GetListBluePrints());
        Assert.Equal(sp, PlayerSave.Ins.GetSkillPoint());

        PlayerSave.Ins.GetMainPlayerSurvialStat().AddExp(100);    // level 2, one more point
        Host.Run("wait 1");
        Host.Run("tap BluePrintView/\"Small trunk\"");
        Assert.Contains(ObjID.SmallWareHouse, PlayerSave.Ins.GetListBluePrints());
        // The point gained at level 2 was spent on the blueprint, so the count is back at sp while
        // GetSPSpent records 1.
        Assert.Equal(sp, PlayerSave.Ins.GetSkillPoint());
        Assert.Equal(1, PlayerSave.Ins.GetSPSpent().Get<int>());
        Assert.Contains("txtSkillPoint \"" + sp + "\"", Host.Run("screen"));

        // Small trunk's cost; the later space test spends the same 3 logs.
        Give(ObjID.PineLog, 3);
        Give(ObjID.PlantFiber, 5);
        Host.Run("tap BluePrintView/\"Small trunk\"");
        Host.Run("tap btnConfirm");
        Assert.Single(Land(ObjID.SmallWareHouse));
    }

    [Fact]
    public void PlacedStructureIsMovedRotatedAndDeletedAndKeepsItsFlip()
    {
        Start();
        GiveCampFires(1);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        // Flipping before confirm mirrors the fire, seen as a localScale.z of -1 that must survive
        // the move below.
        Host.Run("tap btnFlip");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        BaseSave fire = Land(ObjID.CampFire).Single();
        Vector3 from = SavePropUtil.Ins.GetPosition(fire);
        Assert.Equal(-1f, Placed(fire).transform.localScale.z);

        // In modify mode the first top-view tap selects the placed fire and the second tap moves
        // it.
        Host.Run("tap btnModifyHome");
        TapTopView(from);
        Assert.Contains("btnRotate [button]", Host.Run("screen"));
        // Free keeps the target off trees, rocks and other structures so the move is allowed.
        Vector3 to = Free(from + new Vector3(3f, 0f, 4f));
        TapTopView(to);
        Host.Run("tap btnRotate");
        Host.Run("tap btnConfirm");
        Assert.Equal(to, SavePropUtil.Ins.GetPosition(fire));
        Assert.Equal(0f, SavePropUtil.Ins.GetRotation(fire).y);
        Assert.Equal(to, Placed(fire).transform.position);
        Assert.Equal(-1f, Placed(fire).transform.localScale.z);

        TapTopView(to);
        Host.Run("tap btnDelete");
        // Delete only asks; the save is removed after btnYes.
        Assert.Contains("Are you sure want to remove this structure ?", Host.Run("screen"));
        Host.Run("tap btnYes");
        Assert.Empty(Land(ObjID.CampFire));
    }

    [Fact]
    public void TheTopViewZoomsInToMinYAboveTheGroundAndADragPastTheGroundKeepsTheCameraThere()
    {
        Start();
        Host.Run("tap btnModifyHome");
        Host.Run("wait 2");
        // worldDrag holds the zoom range (minY, maxY) and the height check the drag part uses.
        WorldDrag drag = Crl<BuildView>.Ins.worldDrag;
        Transform cam = LandBuilder.Ins.topViewCam.transform;
        // Two fingers spread apart at the centre until the zoom stops 10 px short of its closest point, minY
        // above the ground plane the build camera zooms toward.
        Input.SetTouches(new Touch { position = new Vector2(540f, 360f), deltaPosition = new Vector2(-20f, 0f) },
            new Touch { position = new Vector2(740f, 360f), deltaPosition = new Vector2(20f, 0f) });
        Host.Run("wait 1");
        // Expected height is Lerp(maxY, minY, 710/720), about 98.6% of the way from maxY to minY,
        // matching the 10 px stop; 0.1 units either way is allowed.
        Assert.InRange(cam.position.y - Mathf.Lerp(drag.maxY, drag.minY, 710f / 720f), -0.1f, 0.1f);
        // No touches releases both fingers before the drag part.
        Input.SetTouches();
        Host.Run("wait 2");

        // With the height check on, a drag that takes the camera past the ground's edge leaves its height alone.
        drag.enableCheckForCamOffset = true;
        Vector3 before = cam.position;
        GameObject area = GameObject.Find("touchArea");
        // A 4000 px drag to the right in 4 steps, far enough to carry the camera past the ground's
        // edge.
        UnityEngine.EventSystems.EventSystem.Drag(area, area, new Vector2(640f, 360f), new Vector2(4640f, 360f), 4);
        Host.Run("wait 0.5");
        // The camera moved more than 60 units toward -x, while its y must stay exactly as before.
        Assert.True(cam.position.x < before.x - 60f);
        Assert.Equal(before.y, cam.position.y);
    }

    [Fact]
    public void ATapNearACellsEdgeBuildsOnThatCell()
    {
        Start();
        GiveCampFires(1);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Vector3 at = Free(LandCrl.Ins.mainCharTF.position + new Vector3(-6f, 0f, 6f));
        // Snaps the point to its cell's centre, so the assertion below can compare exact
        // positions.
        at = LandBuilder.Ins.Get3DPosition(LandBuilder.Ins.GetCellCoord(at));
        // The tap is 0.45 off the centre toward -z; the fire must still be built on the centre at.
        TapTopView(at + new Vector3(0f, 0f, -0.45f));
        Host.Run("tap btnConfirm");
        Assert.Equal(at, SavePropUtil.Ins.GetPosition(Land(ObjID.CampFire).Single()));
    }

    [Fact]
    public void LeavingTheBuildViewWhileMovingAStructureLeavesItWhereItWasAndItsCellsTaken()
    {
        Start();
        GiveCampFires(2);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        BaseSave fire = Land(ObjID.CampFire)[0], other = Land(ObjID.CampFire)[1];
        Vector3 at = SavePropUtil.Ins.GetPosition(fire), otherAt = SavePropUtil.Ins.GetPosition(other);

        Host.Run("tap btnModifyHome");
        // Select, move to a free spot, then close without confirming: the placed object goes back
        // to at.
        TapTopView(at);
        TapTopView(Free(at + new Vector3(3f, 0f, 4f)));
        Host.Run("tap BuildView/btnClose");
        Assert.Equal(at, Placed(fire).transform.position);

        Host.Run("tap btnModifyHome");
        TapTopView(otherAt);
        // at is still taken by the unconfirmed fire, so confirming other's move there leaves other
        // where it was.
        TapTopView(at);
        Host.Run("tap btnConfirm");
        Assert.Equal(otherAt, SavePropUtil.Ins.GetPosition(other));
    }

    [Fact]
    public void WallsShareTheirPostsAndTheLandIsTheSameAfterARestart()
    {
        string prefs = Start();
        // The blueprint is given directly; 30 planks and 60 iron pay for the three pieces.
        PlayerSave.Ins.AddBluePrint(ObjID.ScrapMetalWall);
        Give(ObjID.PinePlank, 30);
        Give(ObjID.IronBar, 60);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Scrap metal wall\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap btnConfirm");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        // Three pieces in a row stand on four posts: each inner corner has one.
        Assert.Equal(3, Land(ObjID.ScrapMetalWall).Count);
        Assert.Equal(4, Posts());
        // Positions and rotations joined into one string so the restart can be checked in a single
        // comparison.
        string before = string.Join(";", Land(ObjID.ScrapMetalWall).Select(bs => SavePropUtil.Ins.GetPosition(bs) + "" + SavePropUtil.Ins.GetRotation(bs)));
        Host.Run("quit");

        // A restart on the same save boots to the world map, so home is entered from there.
        Host.Start(prefs);
        Host.Run("tap PlayerHome");
        Host.Run("tap btnEnter");
        Host.Run("wait 5");
        Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        Assert.Equal(before, string.Join(";", Land(ObjID.ScrapMetalWall).Select(bs => SavePropUtil.Ins.GetPosition(bs) + "" + SavePropUtil.Ins.GetRotation(bs))));
        // Each rebuilt wall stands at its saved position.
        foreach (BaseSave bs in Land(ObjID.ScrapMetalWall))
            Assert.Equal(SavePropUtil.Ins.GetPosition(bs), Placed(bs).transform.position);
        // Still four posts after the reload, so shared posts are not duplicated.
        Assert.Equal(4, Posts());
    }

    [Fact]
    public void FinalizeTurnsTheWorkshopIntoTheBench()
    {
        Start();
        GiveWorkshop();
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Gunsmith bench workshop\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        BaseSave shop = Land(ObjID.GunSmithBenchWorkShop).Single();
        // 3 m in front looking down 60 so the workshop is the interact target.
        StandBefore(Placed(shop), 3f, 60f);
        Give(ObjID.IronBar, 30);
        Give(ObjID.Bolts, 25);
        Give(ObjID.ScrapMetal, 12);
        Give(ObjID.PinePlank, 30);
        Host.Run("tap btnInteract");
        // The finalize view opens with 0 of 30 shown in red before anything is dragged in.
        Assert.Contains("Amount \"<color=red>0</color>/30\"", Host.Run("screen"));
        // Inventory cells 1..7 hold IronBar 20+10, Bolts 20+5, ScrapMetal 12, PinePlank 20+10.
        int cell = 0;
        // Cells 1 to 7 go in order: both iron cells to top, both bolt cells to left, scrap to
        // right, both plank cells to bot.
        foreach (string to in new[] { "top", "top", "left", "left", "right", "bot", "bot" })
            Host.Run("drag itemContainer/#" + (++cell) + " " + to + "/sampleItem(Clone)");
        Assert.Contains("btnFinalize [button]", Host.Run("screen"));
        Host.Run("tap btnFinalize");
        // The workshop's save is replaced by a bench at the same position.
        Assert.Empty(Land(ObjID.GunSmithBenchWorkShop));
        BaseSave bench = Land(ObjID.GunSmithBench).Single();
        Assert.Equal(SavePropUtil.Ins.GetPosition(shop), Placed(bench).transform.position);
        // All 30 iron given for finalizing was consumed.
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.IronBar));
    }

    [Fact]
    public void DamagedStructureIsRepairedAndItsRubbleSalvaged()
    {
        Start();
        GiveCampFires(2);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        BaseSave fire = Land(ObjID.CampFire).Single();
        // HP 40 of 100 makes the fire damaged so the prompt offers Repair.
        SavePropUtil.Ins.SetHP(fire, 40);
        StandBefore(Placed(fire), 1.5f, 180f);
        Assert.Contains("Text \"Repair\"", Host.Run("screen"));
        Host.Run("tap btnInteract");
        Host.Run("wait 3");
        // 60% lost: 3 of 5 logs and stones, at least 1 fibre.
        Assert.Equal(100, SavePropUtil.Ins.GetHP(fire));
        // 10 logs given, 5 spent building, 3 spent repairing leaves 2.
        Assert.Equal(2, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
        // 2 fibre given, 1 for building and 1 for the repair leaves none.
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.PlantFiber));

        // A zombie's last blow leaves rubble (as CombatCrl does at 0 HP).
        SavePropUtil.Ins.SetHP(fire, 0);
        // The rubble ID comes from the fire's ZombieAtkableCfg, as at 0 HP in combat.
        LandCrl.Ins.ReplaceLandObj(fire, GameUtil.Ins.GetCfg<ZombieAtkableCfg>(fire).rubbleID);
        Host.Run("wait 1");
        Assert.Contains("Text \"Salvage\"", Host.Run("screen"));
        Host.Run("tap btnInteract");
        Host.Run("wait 3");
        Assert.Empty(Land(ObjID.Rubble1x1));
        // Salvaging gives logs back, so the count rises above the 2 left after the repair.
        Assert.True(InventoryCrl.Ins.GetCountFor(ObjID.PineLog) > 2);
    }

    [Fact]
    public void AWorkbenchLeftByTheHordeIsRubbleOfItsOwnSize()
    {
        Start();
        GiveWorkbenches(1);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Workbench\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        BaseSave bench = Land(ObjID.WorkBench).Single();
        // Cells taken before the bench is replaced, compared with the rubble's below.
        List<Vector2Int> cells = LandCrl.Ins.GetCells(bench);
        // A zombie's last blow leaves rubble (as CombatCrl does at 0 HP).
        SavePropUtil.Ins.SetHP(bench, 0);
        LandCrl.Ins.ReplaceLandObj(bench, GameUtil.Ins.GetCfg<ZombieAtkableCfg>(bench).rubbleID);
        // The rubble is found by its Rubble tag, so any rubble size is accepted.
        BaseSave rubble = PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave.Single(bs => GameUtil.Ins.GetCfg<TagCfg>(bs).IsTag(ObjTag.Rubble));
        Assert.Equal(cells, LandCrl.Ins.GetCells(rubble));
    }

    [Fact]
    public void NothingIsMovedOntoAFinalizedBuildingOrARubble()
    {
        Start();
        GiveWorkshop();
        GiveCampFires(2);
        foreach (string bp in new[] { "Gunsmith bench workshop", "Camp Fire", "Camp Fire" })
        {
            Host.Run("tap btnBluePrint");
            Host.Run("tap BluePrintView/\"" + bp + "\"");
            Host.Run("tap btnConfirm");
            Host.Run("tap BuildView/btnClose");
        }
        BaseSave fire = Land(ObjID.CampFire)[0];
        Vector3 at = SavePropUtil.Ins.GetPosition(fire);
        // setup: the workshop is finalized (as FinalizeView's btnFinalize does) and the other fire is left rubble.
        Evt.Ins.Fire(GameEvent.OnFinalizeComplete.ToString(), ObjID.GunSmithBench, Land(ObjID.GunSmithBenchWorkShop).Single());
        LandCrl.Ins.ReplaceLandObj(Land(ObjID.CampFire)[1], ObjID.Rubble1x1);

        Host.Run("tap btnModifyHome");
        // For each target, the fire is selected, tapped onto that object's position and confirmed;
        // it must stay at at each time.
        foreach (ObjID onto in new[] { ObjID.GunSmithBench, ObjID.Rubble1x1 })
        {
            TapTopView(at);
            TapTopView(SavePropUtil.Ins.GetPosition(Land(onto).Single()));
            Host.Run("tap btnConfirm");
            Assert.Equal(at, SavePropUtil.Ins.GetPosition(fire));
        }
    }

    [Fact]
    public void PressingAStructureWhileEditingAPlacedOneLeavesThatOneInPlace()
    {
        Start();
        GiveCampFires(2);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap btnDelete");
        BaseSave fire = Land(ObjID.CampFire).Single();
        Vector3 at = SavePropUtil.Ins.GetPosition(fire);
        TapTopView(at);
        TapTopView(Free(at + new Vector3(-4f, 0f, 3f)));
        // Pressing a panel structure while the fire is being moved starts placing a new one.
        Host.Run("tap structurePanel/sampleStructure(Clone)");
        Host.Run("tap btnConfirm");
        // The edited one is back where its save has it; the new one stands elsewhere.
        Assert.Equal(at, Placed(fire).transform.position);
        Assert.Equal(2, Land(ObjID.CampFire).Count);
        Assert.NotEqual(at, SavePropUtil.Ins.GetPosition(Land(ObjID.CampFire)[1]));
    }

    /// <summary>A workbench built in line with the camp fire before it: the next suggestion in that line
    /// passes over a cell where it would fit only turned, so the second one takes no taken cell.</summary>
    [Fact]
    public void TheNextPieceInLineSkipsACellItFitsOnlyTurned()
    {
        Start();
        GiveCampFires(1);
        GiveWorkbenches(2);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Camp Fire\"");
        Host.Run("tap btnConfirm");
        Host.Run("tap BuildView/btnClose");
        Vector2Int fire = LandBuilder.Ins.GetCellCoord(SavePropUtil.Ins.GetPosition(Land(ObjID.CampFire).Single()));
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Workbench\"");

        // setup: at the next corner in line (+z) the bench fits only turned; one cell of its own footprint is taken.
        LandObjCrl ghost = Object.FindObjectsOfType<LandObjCrl>().Single(c => c.name.StartsWith("WorkBench"));
        // Orientation from the ghost's y angle gives the bench's footprint as placed and as
        // turned.
        Orientation ori = LandBuilder.Ins.GetOrientation(ghost.transform.eulerAngles.y);
        Vector2Int size = LandBuilder.Ins.GetSize(ObjID.WorkBench, ori);
        Vector2Int turned = LandBuilder.Ins.GetSize(ObjID.WorkBench, LandBuilder.Ins.GetOppositeOrientation(ori));
        Vector2Int at = fire, next = fire;
        List<Vector2Int> needed = null;
        // Searches +z from two cells past the fire for a corner at whose footprint and the turned
        // footprint at next (size.y further on) are all valid cells.
        for (int dz = 2; needed == null || !needed.TrueForAll(LandBuilder.Ins.IsCellValid); dz++)
        {
            at = fire + new Vector2Int(0, dz);
            next = at + new Vector2Int(0, size.y);
            needed = LandBuilder.Ins.GetCells(size, at).Concat(LandBuilder.Ins.GetCells(turned, next)).ToList();
        }
        // At next, the cells the upright footprint covers that the turned one does not; taking
        // them lets the bench fit there only turned.
        List<Vector2Int> taken = LandBuilder.Ins.GetCells(size, next).Except(LandBuilder.Ins.GetCells(turned, next)).ToList();
        LandCrl.Ins.AddOccupiedCells(taken);
        // The first bench goes at at; the two confirms build it and the next suggestion in line.
        TapTopView(LandBuilder.Ins.Get3DPosition(at));
        Host.Run("tap btnConfirm");
        Host.Run("tap btnConfirm");
        List<BaseSave> benches = Land(ObjID.WorkBench);
        Assert.Equal(2, benches.Count);
        // The second bench overlaps neither the first bench nor the taken cells.
        Assert.Empty(LandCrl.Ins.GetCells(benches[1]).Intersect(LandCrl.Ins.GetCells(benches[0]).Concat(taken)));
    }

    [Fact]
    public void WithNoSpaceLeftNothingIsBuiltOnTakenCells()
    {
        Start();
        PlayerSave.Ins.AddBluePrint(ObjID.SmallWareHouse);
        Give(ObjID.PineLog, 9);
        Give(ObjID.PlantFiber, 15);
        // Every cell with even x and z is taken, so no 2x2 fits except around one free such cell (with
        // nothing of the land's own beside it).
        List<Vector2Int> taken = new List<Vector2Int>();
        // Starting at (10, 10), moves 2 cells along x until no occupied cell lies within one cell
        // of the hole in x and z.
        Vector2Int hole = new Vector2Int(10, 10);
        while (LandCrl.Ins.GetListOccupiedCells().Exists(c => Mathf.Abs(c.x - hole.x) <= 1 && Mathf.Abs(c.y - hole.y) <= 1))
            hole += new Vector2Int(2, 0);
        // Even cells from -30 to 28 on both axes, 899 of them without the hole; every 2x2 block
        // holds one even cell, so only blocks using the hole can fit.
        for (int x = -30; x < 30; x += 2)
            for (int z = -30; z < 30; z += 2)
                if (x != hole.x || z != hole.y)
                    taken.Add(new Vector2Int(x, z));
        LandCrl.Ins.AddOccupiedCells(taken);
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Small trunk\"");
        Host.Run("tap btnConfirm");
        // The message shows after the first confirm, and across both confirms only one trunk is
        // saved.
        Assert.Contains("Not enough space to build", Host.Run("screen"));
        Host.Run("tap btnConfirm");
        Assert.Single(Land(ObjID.SmallWareHouse));

        // Nowhere at all: the blueprint leaves no ghost that a tap and confirm could build.
        Host.Run("tap BuildView/btnClose");
        Host.Run("tap btnBluePrint");
        Host.Run("tap BluePrintView/\"Small trunk\"");
        Assert.Contains("Not enough space to build", Host.Run("screen"));
        // Tapping at the player's own position, with a confirm after, must build nothing.
        TapTopView(LandCrl.Ins.mainCharTF.position);
        Host.Run("tap btnConfirm");
        Assert.Single(Land(ObjID.SmallWareHouse));
        // 9 logs given, 3 spent for the one trunk leaves 6, so the last tap and confirm cost
        // nothing.
        Assert.Equal(6, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));
    }
}
