/*
 * Drives world map travel by walking, running, driving a refuelled vehicle and speeding up a walk.
 * It checks the time, stamina and fuel each option costs, where the avatar is drawn, and the
 * arrival push that gets scheduled. Costs and durations are recomputed here from the distance
 * between two location markers times Config's per-unit rates, then compared with the screen and
 * the save. Several tests quit and start again on the same prefs to check that a journey and its
 * push last while the game is closed. PendingPush matches the push ids held in the save against
 * the notifications the OneSignal client keeps pending.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CydaFen;

/// <summary>World map travel through WorldMapCrl2 (J14), the vehicle refuel (J15) and the arrival push (J23).</summary>
public class TravelTests
{
    /// <summary>From the first start's home to the world map, closing the tutorial it shows.</summary>
    static void ToWorldMap()
    {
        // Six seconds cover the scene load, and the world map's first-visit tutorial is closed
        // before the scene is checked.
        Host.Run("tap btnWorldMap");
        Host.Run("wait 6");
        Host.Run("tap DialogTutorial(Clone)/btnClose");
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
    }

    /// <summary>
    /// Each location marker is a UI object named after its ObjID, and positions and distances are
    /// in the map's anchored UI units.
    /// </summary>
    static Vector2 MapPos(ObjID id) { return ((RectTransform)GameObject.Find(id.ToString()).transform).anchoredPosition; }
    static Vector2 Avatar() { return ((RectTransform)GameObject.Find("PlayerAvatar").transform).anchoredPosition; }
    static float Dst(ObjID a, ObjID b) { return Vector2.Distance(MapPos(a), MapPos(b)); }
    static long Now() { return GameUtil.Ins.GetCachedNetTime(); }

    static OneSignal.ScheduledNotification PendingPush()
    {
        // Only a pending notification whose id is stored in the save counts; SingleOrDefault gives
        // null when there is none and throws if two match.
        return OneSignal.GetPendingNotificationsForTest().SingleOrDefault(n => PlayerSave.Ins.GetPushNotfID().ContainsValue(n.id));
    }

    [Fact]
    public void WalkArrivesAfterItsTimeAcrossARestartAndTheLocationIsEnteredAndLeft()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        ToWorldMap();
        float dst = Dst(ObjID.PlayerHome, ObjID.CountrySide);
        Host.Run("tap CountrySide");
        // The run cost shown is the distance times energyCostPerUnit, cut to an int; for example,
        // 123.4 units at 0.5 per unit show 61.
        Assert.Contains("runEnergyCost \"" + (int)(dst * Config.energyCostPerUnit) + "\"", Host.Run("screen"));
        Host.Run("tap btnWalk");
        // The expected arrival is taken on the same cached net clock the game uses, with the walk
        // time also cut to whole seconds.
        long arrive = Now() + (int)(dst * Config.walkTimeCostPerUnit);
        Host.Run("wait 1");
        string screen = Host.Run("screen");
        Assert.Contains("Location \"Traveling\"", screen);
        // Walking leaves stamina untouched at 100/100.
        Assert.Contains("StaminaRemain \"100/100\"", screen);   // walking is free
        OneSignal.ScheduledNotification push = PendingPush();
        Assert.Equal("You have arrived to Country Side", push.contents["en"]);
        // The push is due between five seconds before and exactly at the walk's length from now,
        // which allows for the one second already waited and for clock rounding.
        Assert.InRange((push.sendAfterUtc - System.DateTime.UtcNow).TotalSeconds, dst * Config.walkTimeCostPerUnit - 5, dst * Config.walkTimeCostPerUnit);
        Host.Run("wait 30");
        // Quitting 30 seconds into the walk saves the journey in progress.
        Host.Run("quit");

        Host.Start(prefs);
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
        // After the restart, the journey goes on from its saved departure time, so 100 more
        // seconds still leave the player traveling.
        Host.Run("wait 100");
        Assert.Contains("Location \"Traveling\"", Host.Run("screen"));
        // The avatar walks on the line from home, as far as the time spent says.
        Vector2 home = MapPos(ObjID.PlayerHome), to = MapPos(ObjID.CountrySide);
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
        // t is the share of the journey already spent; for example, a departure at 0, an arrival
        // at 200 and now at 100 give t = 0.5.
        float t = (Now() - jour.depatureTime) / (float)(arrive - jour.depatureTime);
        Assert.InRange(t, 0.1f, 0.9f);
        // The avatar must sit within 3 map units of the point that share of the way along the
        // straight line from home.
        Assert.InRange(Vector2.Distance(Avatar(), Vector2.Lerp(home, to, t)), 0f, 3f);
        // Waiting until three seconds before arrival keeps the journey active, and the next five
        // seconds pass the arrival.
        Host.Run("wait " + (arrive - Now() - 3));
        Assert.Contains("Location \"Traveling\"", Host.Run("screen"));
        Host.Run("wait 5");
        screen = Host.Run("screen");
        Assert.Contains("Location \"Country Side\"", screen);
        // On arrival, the avatar sits exactly on the destination marker.
        Assert.Equal(to, Avatar());

        Host.Run("tap btnEnter");
        Host.Run("wait 3");
        Assert.Equal("CountrySide", Host.Run("scene").Trim());
        Host.Run("move 0 -1");   // out over the Boundary
        Host.Run("wait 8");
        // Leaving the location returns to the world map, and the player is still recorded at
        // Country Side.
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
        Assert.Contains("Location \"Country Side\"", Host.Run("screen"));
    }

    [Fact]
    public void SpeedUpAfterARestartPaysTheRemainingShareKeepsTheAvatarGoingAndCancelsThePush()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        ToWorldMap();
        float dst = Dst(ObjID.PlayerHome, ObjID.CrashSite);
        Host.Run("tap CrashSite");
        Host.Run("tap btnWalk");
        string pushId = PendingPush().id;
        Host.Run("wait 10");
        Host.Run("quit");

        Host.Start(prefs);
        // About half of the walk's time has passed by now, so the speed-up price covers only the
        // remaining share.
        Host.Run("wait 600");   // about half the way
        // The speed-up price is on the line after btnSpeedUp, and the number is taken from between
        // its quotes.
        string amount = Host.Run("screen").Split('\n').SkipWhile(l => !l.Contains("btnSpeedUp")).ElementAt(1).Trim();
        int cost = int.Parse(amount.Split('"')[1]);
        // With roughly half the way left, the price must be at least 1 and at most 70% of a full
        // run's cost.
        Assert.InRange(cost, 1, (int)(dst * Config.energyCostPerUnit * 0.7f));
        Vector2 to = MapPos(ObjID.CrashSite);
        float before = Vector2.Distance(Avatar(), to);
        Assert.InRange(before, dst * 0.3f, dst * 0.7f);

        Assert.DoesNotContain("Exception", Host.Run("tap btnSpeedUp"));
        Host.Run("wait 0.1");
        // Right after the speed-up, the avatar is no farther from the destination than before, so
        // it carries on from its drawn spot.
        Assert.InRange(Vector2.Distance(Avatar(), to), 0f, before);   // on from where it was, not back at home
        Host.Run("wait 1");
        // Exactly the shown price is taken from the full stamina.
        Assert.Contains("StaminaRemain \"" + (100 - cost) + "/100\"", Host.Run("screen"));
        // Cancelled on the OneSignal service (the DELETE) and dropped from the save.
        Assert.DoesNotContain(OneSignal.GetPendingNotificationsForTest(), n => n.id == pushId);
        Assert.Empty(PlayerSave.Ins.GetPushNotfID());
        // Seventy percent of a full run's time is more than enough for the remaining share at run
        // speed, after which the journey is inactive and the avatar is at the destination.
        Host.Run("wait " + (int)(dst * Config.runTimeCostPerUnit * 0.7f));
        Assert.False(PlayerSave.Ins.GetPlayerJourney().IsActive());
        Assert.Equal(to, Avatar());
    }

    [Fact]
    public void SpeedUpRightAfterARestartCancelsThePushTheServiceKeptWhileTheGameWasClosed()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        ToWorldMap();
        Host.Run("tap CrashSite");
        Host.Run("tap btnWalk");
        string pushId = PendingPush().id;
        Host.Run("quit");

        Host.Start(prefs);
        // A speed-up straight after the start, before any wait, must also cancel the push that was
        // saved before quitting.
        Assert.DoesNotContain("Exception", Host.Run("tap btnSpeedUp"));
        Assert.DoesNotContain(OneSignal.GetPendingNotificationsForTest(), n => n.id == pushId);
        Assert.Empty(PlayerSave.Ins.GetPushNotfID());
    }

    [Fact]
    public void RunCostsStaminaAndIsRefusedWithoutEnough()
    {
        Host.Start(TempPrefs.New());
        ToWorldMap();
        float dst = Dst(ObjID.PlayerHome, ObjID.CountrySide);
        int cost = (int)(dst * Config.energyCostPerUnit);
        // One point short of the run cost is refused, and no journey starts.
        PlayerSave.Ins.SetCurrentEnergy(cost - 1);
        Host.Run("tap CountrySide");
        Host.Run("tap btnRun");
        Assert.Contains("Insufficient Stamina", Host.Run("screen"));
        Assert.False(PlayerSave.Ins.GetPlayerJourney().IsActive());

        PlayerSave.Ins.SetCurrentEnergy(100);
        Host.Run("tap CountrySide");
        Host.Run("tap btnRun");
        Host.Run("wait 0.5");
        string screen = Host.Run("screen");
        Assert.Contains("StaminaRemain \"" + (100 - cost) + "/100\"", screen);
        Assert.Contains("Location \"Traveling\"", screen);
        // A running journey offers no speed-up.
        Assert.DoesNotContain("btnSpeedUp", screen);
        // The extra second covers the run time being cut to whole seconds.
        Host.Run("wait " + ((int)(dst * Config.runTimeCostPerUnit) + 1));
        Assert.Contains("Location \"Country Side\"", Host.Run("screen"));
    }

    [Fact]
    public void ChopperIsRefuelledFromTheInventoryAndDrivingSpendsTheFuel()
    {
        Host.Start(TempPrefs.New());
        BaseSave chopper = GameUtil.Ins.CreateEmptyBS(ObjID.Chopper);
        GameObject go = LandView.Ins.CreateGO(chopper);
        // The chopper is created as a new land object 1.5 units in front of the player and added
        // to the current map's save.
        go.transform.position = LandCrl.Ins.mainCharTF.position + new Vector3(0f, 0f, 1.5f);
        LandView.Ins.NotifyLandObjCrl(go, chopper);
        LandCrl.Ins.GetCurrentMapSave().AddSave(chopper);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.GasCanister), 1);
        Host.Run("look 0 -180");
        Host.Run("wait 1");
        Host.Run("tap btnInteract");
        // A new chopper's tank is empty, shown as 0 of 1 on its fuel slider.
        Assert.Contains("vehicleFuel slider 0/1", Host.Run("screen"));
        Host.Run("drag itemContainer/#1 VehicleView/slot");
        Host.Run("tap btnPour");
        string screen = Host.Run("screen");
        // Pouring one gas canister fills half the tank and uses the canister up.
        Assert.Contains("vehicleFuel slider 0.5/1", screen);
        Assert.DoesNotContain("GasCanister", screen);
        Host.Run("tap BasicView/btnClose");

        ToWorldMap();
        // The world map shows the same fuel as 50 out of 100.
        Assert.Contains("FuelRemain \"50 / 100\"", Host.Run("screen"));
        float dst = Dst(ObjID.PlayerHome, ObjID.CountrySide);
        Host.Run("tap CountrySide");
        Host.Run("tap btnDrive");
        screen = Host.Run("screen");
        // Driving costs distance times gasCostPerUnit, cut to an int, in fuel and nothing in
        // stamina.
        Assert.Contains("FuelRemain \"" + (50 - (int)(dst * Config.gasCostPerUnit)) + " / 100\"", screen);
        Assert.Contains("StaminaRemain \"100/100\"", screen);
        Host.Run("wait " + ((int)(dst * Config.runTimeCostPerUnit) + 1));
        Assert.Contains("Location \"Country Side\"", Host.Run("screen"));

        // With 1 fuel left, the drive to Church is refused, and no journey starts.
        SavePropUtil.Ins.SetVehicleFuel(chopper, 1);
        Host.Run("tap Church");
        Host.Run("tap btnDrive");
        Assert.Contains("Insufficient Gas", Host.Run("screen"));
        Assert.False(PlayerSave.Ins.GetPlayerJourney().IsActive());
    }

    [Fact]
    public void HordeLineMovesAgainAfterTheHordeHasArrived()
    {
        Host.Start(TempPrefs.New());
        ToWorldMap();
        // The horde's arrival is set two seconds ahead, so after four seconds it is drawn on the
        // home marker.
        PlayerSave.Ins.SetZombieHordArriveTime(Now() + 2);
        Host.Run("wait 4");
        RectTransform horde = (RectTransform)GameObject.Find("ZombieHordAvatar").transform;
        Assert.Equal(MapPos(ObjID.PlayerHome), horde.anchoredPosition);
        // The next attack is set (as the game does once the horde came); the horde sets out halfway.
        PlayerSave.Ins.SetZombieHordArriveTime(Now() + 43200);
        Host.Run("wait 3");
        Vector2 start = ((RectTransform)GameObject.Find("ZombieStartPoint").transform).anchoredPosition;
        Vector2 mid = Vector2.Lerp(start, MapPos(ObjID.PlayerHome), 0.5f);
        // With the next arrival 43200 seconds away, the horde is expected about halfway from its
        // start point to home, within 5 map units.
        Assert.InRange(Vector2.Distance(horde.anchoredPosition, mid), 0f, 5f);
    }
}
