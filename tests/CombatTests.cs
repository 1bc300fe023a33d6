using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CydaFen;

/// <summary>Combat with zombies (J11), horde attacks on the home (J12), hunger and thirst (J13) and the deer (J25).</summary>
public class CombatTests
{
    static Transform Player { get { return LandCrl.Ins.mainCharTF; } }
    static SurvialStatSave Stat { get { return PlayerSave.Ins.GetMainPlayerSurvialStat(); } }
    static int Exp { get { return Stat.exp.Get<int>(); } }
    static int HP(Component c) { return SavePropUtil.Ins.GetHP(LandView.Ins.GetBaseSaveOnLand(c.gameObject)); }

    /// <summary>From the first start's home to the world map (closing its tutorial), a run to CountrySide and in.</summary>
    static void ToWorldMap()
    {
        Host.Run("tap btnWorldMap");
        Host.Run("wait 6");
        Host.Run("tap DialogTutorial(Clone)/btnClose");
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
    }

    static void ToCountrySide()
    {
        ToWorldMap();
        Host.Run("tap CountrySide");
        Host.Run("tap btnRun");
        Host.Run("wait 120");
        Host.Run("tap btnEnter");
        Host.Run("wait 3");
        Assert.Equal("CountrySide", Host.Run("scene").Trim());
    }

    /// <summary>Setup: the item goes to the inventory and is swapped into the weapon slot, as the inventory does.</summary>
    static void Equip(ObjID id)
    {
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), 1);
        InventoryCrl.Ins.Swap(InventoryCrl.Ins.GetListSlot(id)[0], InventoryCrl.Ins.GetMainWeaponSlot());
    }

    static LandObjCrl Nearest(ObjID id)
    {
        return Object.FindObjectsOfType<LandObjCrl>()
            .Where(c => LandView.Ins.GetBaseSaveOnLand(c.gameObject)?.objID == id)
            .OrderBy(c => Vector3.Distance(c.transform.position, Player.position)).First();
    }

    static int BaseHP()
    {
        return PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave
            .Where(bs => GameUtil.Ins.GetCfg<ZombieAtkableCfg>(bs) != null).Sum(bs => SavePropUtil.Ins.GetHP(bs));
    }

    static void BuildBase()
    {
        foreach (Vector2Int cell in new[] { new Vector2Int(-2, -27), new Vector2Int(1, -27), new Vector2Int(0, -5), new Vector2Int(5, -5) })
            LandCrl.Ins.AddStructure(ObjID.WoodFence, Orientation.Up, cell, Quaternion.identity, Vector3.one);
        LandCrl.Ins.AddStructure(ObjID.CampFire, Orientation.Up, new Vector2Int(-5, 5), Quaternion.identity, Vector3.one);
    }

    /// <summary>Setup: the player has walked up to d metres from the target and faces it.</summary>
    static void StandFacing(Transform target, float d)
    {
        Vector3 from = Player.position - target.position;
        from.y = 0f;
        Player.position = target.position + (from.sqrMagnitude > 0.01f ? from.normalized : Vector3.back) * d;
        Player.LookAt(new Vector3(target.position.x, Player.position.y, target.position.z));
    }

    [Fact]
    public void ZombieWalksToThePlayerAndHitsThenDiesToMeleeForExpAndLoot()
    {
        Host.Start(TempPrefs.New());
        ToCountrySide();
        Equip(ObjID.StoneSpear);
        LandObjCrl zombie = Nearest(ObjID.Skinner);
        StandFacing(zombie.transform, 5f);
        zombie.transform.LookAt(Player);   // setup: it looks the player's way, so it sees him
        Host.Run("wait 3");
        Host.Run("tap DialogTutorial(Clone)/btnClose");   // the melee tutorial, shown near a zombie
        Host.Run("wait 3");
        Assert.True(Stat.GetHP() < 100);
        Assert.True(Vector3.Distance(zombie.transform.position, Player.position) < 2f);

        for (int i = 0; i < 8 && HP(zombie) > 0; i++)
        {
            Host.Run("tap btnAtk");
            Host.Run("wait 1");
        }
        Assert.Equal(0, HP(zombie));
        Assert.Equal(50, Exp);

        Host.Run("wait 2");
        Assert.Contains("Text \"Loot\"", Host.Run("screen"));
        Host.Run("tap btnInteract");
        Host.Run("wait 3");
        Assert.Contains("storageName \"Skinner\"", Host.Run("screen"));
        int before = PlayerSave.Ins.GetInventory().listInventorySlot.Count(s => !s.IsEmpty());
        Host.Run("tap btnTakeAll");
        Assert.True(PlayerSave.Ins.GetInventory().listInventorySlot.Count(s => !s.IsEmpty()) > before);
    }

    [Fact]
    public void DeerFleesAndIsHuntedWithAGunForItsCarcass()
    {
        Host.Start(TempPrefs.New());
        ToCountrySide();
        Equip(ObjID.Glock);
        LandObjCrl deer = Nearest(ObjID.Deer);
        Vector3 start = deer.transform.position;
        StandFacing(deer.transform, 4f);
        Host.Run("wait 3");
        Assert.True(Vector3.Distance(deer.transform.position, start) > 2f);

        Host.Run("look 0 -30");   // aim down at its body
        for (int i = 0; i < 8 && HP(deer) > 0; i++)
        {
            StandFacing(deer.transform, 6f);   // setup: followed it
            Host.Run("tap btnAtk");
            Host.Run("wait 1");
        }
        Assert.Equal(0, HP(deer));
        Assert.Equal(10, Exp);

        StandFacing(deer.transform, 1.5f);
        Host.Run("wait 1");
        Host.Run("tap btnInteract");
        Host.Run("wait 3");
        Assert.Contains("storageName \"Deer\"", Host.Run("screen"));
        Host.Run("tap btnTakeAll");
        Assert.InRange(InventoryCrl.Ins.GetCountFor(ObjID.RawMeat) + InventoryCrl.Ins.GetCountFor(ObjID.AnimalHide), 2, 3);
    }

    /// <summary>A rifle fires every 0.15 s, so a second shot's shake starts while the first one's still runs.</summary>
    [Fact]
    public void QuickRifleShotsLeaveTheAimWhereItWas()
    {
        Host.Start(TempPrefs.New());
        Equip(ObjID.M4A1);
        Transform aim = Player.GetComponent<MainCharAvatar>().camTarget;
        Quaternion before = aim.localRotation;
        Host.Run("tap btnAtk");
        Host.Run("tap btnAtk");
        Host.Run("wait 2");
        Assert.Equal(190f, SavePropUtil.Ins.GetItemDuration(InventoryCrl.Ins.GetMainWeaponSlot().ContentSave));   // two shots
        Assert.True(Quaternion.Angle(before, aim.localRotation) < 0.01f);
    }

    [Fact]
    public void HungerAndThirstFallThenStarvingKillsAndKeptItemsComeHomeForCoins()
    {
        Host.Start(TempPrefs.New());
        Host.Run("wait 30");
        Assert.True(Stat.GetHunger() < 100 && Stat.GetThirst() < 100);

        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Rope), 3);
        Stat.SetHunger(1);
        Stat.SetThirst(1);
        Stat.SetHP(2);
        int dies = 0;
        Vector3 body = Vector3.zero;
        Evt.Ins.AutoRegister(GameEvent.OnMainPlayerDie.ToString(), o => { dies++; body = Player.position; }, new GameObject("listener"));
        Host.Run("wait 15");
        Host.Run("move 0 1");   // he starves while walking
        Host.Run("wait 25");
        Host.Run("move 0 0");
        Assert.Equal(0, Stat.GetHP());
        Assert.Equal(1, dies);
        Assert.Equal(body, Player.position);
        string screen = Host.Run("screen");
        Assert.Contains("DialogKeepItem(Clone)", screen);

        Host.Run("tap itemContainer/#1");   // the rope, after the gift box
        Assert.Contains("keepPrice \"5\"", Host.Run("screen"));
        Host.Run("tap btnKeep");
        Host.Run("wait 5");
        Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        Assert.Equal(3, InventoryCrl.Ins.GetCountFor(ObjID.Rope));
        Assert.Equal(4, PlayerSave.Ins.GetPlayerCoin().Get<int>());
        Assert.Equal(100, Stat.GetHP());
    }

    /// <summary>The wave's zombies go for the structures and the player; their swings also find objects
    /// that are no target (the build limit's trigger, other zombies), which CombatCrl skips.</summary>
    [Fact]
    public void HordeArrivingWhileThePlayerComesHomeDamagesStructures()
    {
        Host.Start(TempPrefs.New());
        BuildBase();
        int full = BaseHP();
        PlayerSave.Ins.SetZombieHordArriveTime(GameUtil.Ins.GetCachedNetTime() + 10);   // setup: the horde is due
        ToWorldMap();
        Host.Run("tap btnEnter");
        string log = Host.Run("wait 3");
        Assert.Equal(true, Req.Ins.Get(GameEvent.AskForBaseBeingAtk.ToString()));
        for (int i = 0; i < 9; i++)
        {
            Stat.SetHP(100);   // setup: the player holds out
            log += Host.Run("wait 10");
        }
        Assert.True(BaseHP() < full);
        Assert.DoesNotContain("Exception", log);
    }

    static IEnumerable<LandObj> ZombiesUp()
    {
        return LandView.Ins.GetListLandObj().Where(lo => GameUtil.Ins.GetCfg<TagCfg>(lo.baseSave)?.IsTag(ObjTag.Zombie) == true && SavePropUtil.Ins.GetHP(lo.baseSave) > 0);
    }

    /// <summary>The horde of that wave level comes while the player comes home, to a base with nothing to
    /// attack, and kills him; his rope makes the keep dialog wait.</summary>
    static void HordeKillsThePlayer(int level)
    {
        Host.Start(TempPrefs.New());
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Rope), 1);
        PlayerSave.Ins.SetCurrentZombieWave(level);
        PlayerSave.Ins.SetZombieHordArriveTime(GameUtil.Ins.GetCachedNetTime() + 10);   // setup: the horde is due
        ToWorldMap();
        Host.Run("tap btnEnter");
        Host.Run("wait 12");
        Stat.SetHP(1);
        for (int i = 0; i < 12 && Stat.GetHP() > 0; i++)
            Host.Run("wait 5");
        Assert.Equal(0, Stat.GetHP());
    }

    /// <summary>Setup: a zombie takes a killing blow, as CombatCrl deals it.</summary>
    static string KillZombie()
    {
        LandObj z = ZombiesUp().First();
        SavePropUtil.Ins.SetHP(z.baseSave, 0);
        Req.Ins.Notify(z.landObjCrl.gameObject, GameEvent.OnGetHit.ToString(), new object[] { Player, null, Vector3.zero });
        return Host.Run("wait 3");
    }

    /// <summary>The player's death ends the wave once: the base is no longer under attack, and the wave's
    /// zombies dying afterwards end nothing more.</summary>
    [Fact]
    public void PlayersDeathEndsTheHordeWaveOnce()
    {
        HordeKillsThePlayer(1);
        Assert.Equal(false, Req.Ins.Get(GameEvent.AskForBaseBeingAtk.ToString()));
        Assert.Equal(2, ZombiesUp().Count());
        string log = KillZombie() + KillZombie();
        Assert.DoesNotContain("zombie wave lv reset", log);
    }

    [Fact]
    public void NoZombieComesAfterTheHordeWaveEnded()
    {
        HordeKillsThePlayer(10);   // 16 zombies, 10 at a time
        KillZombie();
        Assert.Equal(9, ZombiesUp().Count());
    }

    [Fact]
    public void MissedHordeDamagesStructuresWhenThePlayerComesHome()
    {
        Host.Start(TempPrefs.New());
        BuildBase();
        ToWorldMap();
        // setup: the horde came and went while the player was away; the world map counts it on its next second.
        PlayerSave.Ins.SetZombieHordArriveTime(GameUtil.Ins.GetCachedNetTime() - Config.zombieHordAtkDuration - 1);
        Host.Run("wait 2");
        Assert.Equal(1, PlayerSave.Ins.GetOfflineZombieAtkCount());
        Host.Run("tap btnEnter");
        Host.Run("wait 3");
        Assert.Equal(0, PlayerSave.Ins.GetOfflineZombieAtkCount());
        Assert.Contains(LandView.Ins.GetListLandObj(), lo => lo.baseSave.objID == ObjID.Rubble1x1);
    }
}
