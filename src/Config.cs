/*
 * Holds the game's static configuration as a table from CydaFen.ObjID to a list of config objects
 * of mixed types, plus a set of static tuning fields. LoadFromDisk sets the general tuning values
 * and the game-wide tables first, then LoadFromCode runs a fixed sequence of InitNewConfigSystem_
 * methods. Each of those methods appends one kind of config to the lists of the IDs it covers,
 * going through GetListProperties. Readers call Get<T> for the first entry of a type on one ID,
 * GetListConfig<T> for every ID holding that type, and GetListObjID<T> for just those IDs. A few
 * ObjID values, such as Sale, TutorialCfg, MissionCfg, AchievementCfg and LimitBuildCfg, serve
 * only as keys for game-wide tables.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state is static, so every caller shares one table. Nothing ever clears dicConfigNew, so
/// running the loaders a second time appends a second copy of every entry behind the first.
/// Get&lt;T&gt; and GetListConfig&lt;T&gt; keep returning the first copy, which means a reload
/// cannot change any value that was already stored.
/// </summary>
public class Config
{
    private static Dictionary<string, List<Vector2Int>> dicRarity = new Dictionary<string, List<Vector2Int>>();

    /// <summary>
    /// Keyed by the four Orientation values listed here. GetRotationDegree reads this table with
    /// the indexer, so an Orientation with no entry raises KeyNotFoundException rather than
    /// returning 0. Right is the zero reference and Left is a half turn (180). Up and Down are
    /// quarter turns of opposite sign, -90 and 90, so swapping those two signs mirrors every
    /// rotated object.
    /// </summary>
    private static Dictionary<CydaFen.Orientation, float> dicOrientationRotationInfo = new Dictionary<CydaFen.Orientation, float>{
        { CydaFen.Orientation.Right, 0f },
        { CydaFen.Orientation.Up, -90f },
        { CydaFen.Orientation.Down, 90f },
        { CydaFen.Orientation.Left, 180f }
    };

    /// <summary>
    /// The central table. Each ObjID maps to one list, and that list may hold several config
    /// objects of different types in the order the initializers added them. Entries are created
    /// lazily by GetListProperties, so an ID can be present with an empty list after any lookup,
    /// not only after it has received a config.
    /// </summary>
    private static Dictionary<CydaFen.ObjID, List<ConfigProperty>>
        dicConfigNew = new Dictionary<CydaFen.ObjID, List<ConfigProperty>>();

    /// <summary>
    /// This field and every other rate field below that has no initializer stays at 0 until
    /// InitNewConfigSystem_GeneralCfgInfo runs. That happens only through LoadFromDisk; calling
    /// LoadFromCode alone leaves all of these fields at 0.
    /// </summary>
    public static float hungerLostPerSec;

    /// <summary>
    /// Set to 0.08 at load, the same value as hungerLostPerSec, so the two drain at equal rates
    /// until one of them is edited.
    /// </summary>
    public static float thirstLostPerSec;

    /// <summary>
    /// An int, unlike the two float rates above, so it can hold only whole amounts. It is set to 1
    /// at load.
    /// </summary>
    public static int hpLostPerSecByStarve;

    /// <summary>
    /// Set at load to 0.94736844, while runTimeCostPerUnit is set to 0.007894737. The two values
    /// differ by more than a factor of a hundred, so assigning one in place of the other changes
    /// the movement results sharply.
    /// </summary>
    public static float walkTimeCostPerUnit;

    public static float runTimeCostPerUnit;

    /// <summary>
    /// energyCostPerUnit is set to 0.017368421 and gasCostPerUnit to 0.031578947 at load. The gas
    /// value is the larger, by a factor of about 1.82 (0.031578947 / 0.017368421).
    /// </summary>
    public static float energyCostPerUnit;
    public static float gasCostPerUnit;

    /// <summary>
    /// Set to 0.05 at load, and timeReduceWhenDrive to 0.025, so the drive value is exactly half
    /// the run value.
    /// </summary>
    public static float timeReduceWhenRun;
    public static float timeReduceWhenDrive;

    /// <summary>
    /// An int set to 300 at load. Because it is an int, it cannot take the fractional kind of value
    /// that the cost fields above hold.
    /// </summary>
    public static int energyRestoreTimePerUnit;

    /// <summary>
    /// Set at load to 86400, which is 24 × 60 × 60, following the same pattern as the 30 * 60 used
    /// for zombieHordAtkDuration. The tut4 tutorial text speaks of an attack every 24 hours, so
    /// that text does not change if this value does.
    /// </summary>
    public static int zombieHordAtkInterval;

    /// <summary>
    /// Set at load from the expression 30 * 60, which evaluates to 1800.
    /// </summary>
    public static int zombieHordAtkDuration;

    /// <summary>
    /// Set to 9 at load. Before LoadFromDisk has run it reads 0.
    /// </summary>
    public static int startCoin;

    /// <summary>
    /// Has an inline value of 5, so unlike the rate fields above it is valid before any loader
    /// runs. It is a separate value from the WeaponCfg that InitNewConfigSystem_DmgCfgInfo attaches
    /// to ObjID.Fist, and changing one does not change the other.
    /// </summary>
    public static int fistDmg = 5;

    /// <summary>
    /// These ACValue2 fields are built through ACValue2.Create with an int in the static
    /// initializers. They therefore exist as soon as the class is first touched, and no loader in
    /// this class assigns them again.
    /// </summary>
    public static ACValue2 skillPointAddPerLevel = ACValue2.Create(1);
    public static ACValue2 coinToResetSkill = ACValue2.Create(5);

    /// <summary>
    /// Built from 10 through ACValue2.Create. No initializer in this class changes it.
    /// </summary>
    public static ACValue2 maxVideoViewPerDay = ACValue2.Create(10);

    /// <summary>
    /// Built from 15 through ACValue2.Create. It is held here and not in any per-ID table entry.
    /// </summary>
    public static ACValue2 staminaReward = ACValue2.Create(15);

    /// <summary>
    /// A plain int with the inline value 25, next to initInvSize with 10. Neither is changed by a
    /// loader, and the BackpackCfg(5) for BasicBackpack lives separately in the table.
    /// </summary>
    public static int maxInventorySlotCount = 25;

    /// <summary>
    /// An inline int of 3, so it can hold whole numbers only.
    /// </summary>
    public static int leaveForWorldMapSec = 3;

    /// <summary>
    /// An inline int of 10. The 25 of maxInventorySlotCount above is a separate field, and nothing
    /// here links the two.
    /// </summary>
    public static int initInvSize = 10;

    /// <summary>
    /// Built from 5 through ACValue2.Create.
    /// </summary>
    public static ACValue2 skipSecPerCoin = ACValue2.Create(5);

    /// <summary>
    /// Built from 3. GetKeepItemPrice prices the counts 1 to 3 one by one and every higher count at
    /// 35, and it does so without reading this field.
    /// </summary>
    public static ACValue2 keepItemLimit = ACValue2.Create(3);

    /// <summary>
    /// Built from 3 through ACValue2.Create. InitNewConfigSystem_ContainerCfg defines what the
    /// SurvivorGiftBox holds but does not read this field.
    /// </summary>
    public static ACValue2 maxRewardSurGiftBoxCount = ACValue2.Create(3);

    /// <summary>
    /// Returns the live list for an ID, creating and storing an empty list the first time that ID
    /// is asked for. Callers add straight into the returned list, so every initializer writes
    /// through this method. Reads through Get&lt;T&gt; also pass through here, which means a read
    /// inserts the key as well.
    /// </summary>
    private static List<ConfigProperty> GetListProperties(CydaFen.ObjID objID)
    {
        List<ConfigProperty> listProperties;
        // TryGetValue leaves the out variable null when the key is absent, and the null check
        // below relies on that.
        dicConfigNew.TryGetValue(objID, out listProperties);

        // A null list stored under an existing key would also land here, and the Add would then
        // throw ArgumentException because the key is already taken. No code in this class stores
        // null.
        if (listProperties == null)
        {
            listProperties = new List<ConfigProperty>();
            dicConfigNew.Add(objID, listProperties);
        }

        return listProperties;
    }

    /// <summary>
    /// Maps a count to a fixed damage step. A count of 0 gives 0, 1 gives 500, 2 gives 900 and 3
    /// gives 1800. Every other value, including 4 and above and any negative count, falls through
    /// to 2000. The steps are not linear: going from 2 to 3 doubles the result, while going from 3
    /// to 4 adds only 200.
    /// </summary>
    public static int GetOfflineZombieDmg(int atkCount)
    {
        // Zero is tested explicitly, so a negative count does not return 0. It fails all four
        // tests and reaches the final else.
        if (atkCount == 0)
        {
            return 0;
        }
        else if (atkCount == 1)
        {
            return 500;
        }
        else if (atkCount == 2)
        {
            return 900;
        }
        else if (atkCount == 3)
        {
            return 1800;
        }
        else
        {
            // Reached for any count outside 0 to 3, so a count of 10 returns the same 2000 as a
            // count of 4.
            return 2000;
        }
    }

    /// <summary>
    /// Collects every ObjID that has at least one config of type T by probing each enum value with
    /// Get&lt;T&gt;. Enum.GetValues yields the values ordered by their underlying value, and the
    /// result keeps that order. Because Get&lt;T&gt; goes through GetListProperties, the probe
    /// leaves an entry, possibly an empty one, in dicConfigNew for every ObjID value.
    /// </summary>
    internal static List<CydaFen.ObjID> GetListObjID<T>() where T : class
    {
        // The cast is needed because Enum.GetValues returns a plain System.Array.
        var listObjID = (CydaFen.ObjID[]) System.Enum.GetValues(typeof(CydaFen.ObjID));
        List<CydaFen.ObjID> listResult = new List<CydaFen.ObjID>();
        foreach (var objID in listObjID)
        {
            var config = Get<T>(objID);
            // Get<T> returns null when no entry matches, so a null here means this ID holds no T.
            if (config != null)
            {
                listResult.Add(objID);
            }
        }

        return listResult;
    }
    
    /// <summary>
    /// Runs every per-object initializer in a fixed order, and each one appends to the lists. The
    /// order therefore decides which entry Get&lt;T&gt; finds first when an ID receives two entries
    /// of a compatible type. Calling this method directly skips InitNewConfigSystem_GeneralCfgInfo,
    /// which leaves the rate fields at 0 and the tutorial, mission and achievement tables absent.
    /// </summary>
    public static void LoadFromCode()
    {
        InitNewConfigSystem_MineInfo();
        InitNewConfigSystem_ToolInfo();
        InitNewConfigSystem_FoodCfg();
        InitNewConfigSystem_DurationInfo();

        InitNewConfigSystem_BluePrintInfo();
        // DetailInfo must run before ContainerCfg at the end of this sequence. If ContainerCfg is
        // moved above this call, its Get<DetailInfoCfg> returns null and reading the name throws
        // NullReferenceException.
        InitNewConfigSystem_DetailInfo();
        InitNewConfigSystem_InventoryInfo();

        InitNewConfigSystem_EquipmentCfgInfo();
        InitNewConfigSystem_DmgCfgInfo();
        InitNewConfigSystem_BackpackCfgInfo();
        InitNewConfigSystem_CharacterCfgInfo();
        InitNewConfigSystem_MapCfgInfo();
        InitNewConfigSystem_GeometryCfgInfo();
        InitNewConfigSystem_HPCfgInfo();

        InitNewConfigSystem_FuelCfg();

        InitNewConfigSystem_ProductionCfg();

        InitNewConfigSystem_ConstraintsCfg();

        InitNewConfigSystem_StorageCfg();

        InitNewConfigSystem_SpawnCfg();

        InitNewConfigSystem_BuildVariationCfg();

        InitNewConfigSystem_ZombieAtkableCfg();
        
        InitNewConfigSystem_WearableCfg();
        
        InitNewConfigSystem_SaleCfg();
        
        InitNewConfigSystem_ExpPointCfg();
        
        InitNewConfigSystem_FinalizeCfg();
        
        InitNewConfigSystem_VehicleCfg();
        
        // Tags are added here while the limits that count those tags are added on the next call.
        // Both only store data, so their relative order does not matter. What matters is that the
        // ObjTag values used in both places match.
        InitNewConfigSystem_TagCfg();
        
        InitNewConfigSystem_BuildLimitCfg();
        
        InitNewConfigSystem_SubContentCfg();

        // Kept last because it reads the DetailInfoCfg that an earlier call in this method added.
        InitNewConfigSystem_ContainerCfg();
        
    }

    /// <summary>
    /// Gives the SurvivorGiftBox a ContainerCfg whose name is copied from its DetailInfoCfg, so
    /// renaming the box in InitNewConfigSystem_DetailInfo renames the container as well. The box
    /// holds 20 LimeStone, 20 PineLog and 1 WoodBat.
    /// </summary>
    private static void InitNewConfigSystem_ContainerCfg()
    {
        // Returns null if InitNewConfigSystem_DetailInfo has not run yet. Reading
        // detailInfoCfg.name on the next statement would then throw NullReferenceException.
        var detailInfoCfg = Get<DetailInfoCfg>(CydaFen.ObjID.SurvivorGiftBox);
        
        GetListProperties(CydaFen.ObjID.SurvivorGiftBox)
            .Add(new ContainerCfg(detailInfoCfg.name, new List<ResourcePack>()
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 20),
                new ResourcePack(CydaFen.ObjID.PineLog, 20),
                new ResourcePack(CydaFen.ObjID.WoodBat, 1),
            }));
    }

    /// <summary>
    /// WaterBottle and GasBottle each name one EmptyBottle as their sub content. The Well recipe in
    /// InitNewConfigSystem_ProductionCfg turns one EmptyBottle back into one WaterBottle, so a
    /// bottle can go round that loop.
    /// </summary>
    private static void InitNewConfigSystem_SubContentCfg()
    {
        GetListProperties(CydaFen.ObjID.WaterBottle)
            .Add(new SubContentCfg(CydaFen.ObjID.EmptyBottle, 1));
        
        GetListProperties(CydaFen.ObjID.GasBottle)
            .Add(new SubContentCfg(CydaFen.ObjID.EmptyBottle, 1));
    }

    /// <summary>
    /// Stores the build caps under the LimitBuildCfg ID, which serves only as a key. Each Limit
    /// pairs a count with an ObjTag, not an ObjID, and the tags come from GenTagForStructure.
    /// Turret covers BasicTurret, AdvanceTurret, EliteTurret and WarfareTurret; Chopper covers
    /// Chopper and ChopperWorkShop; GunSmith covers GunSmithBench and GunSmithBenchWorkShop. Fence
    /// covers WoodFence, ScrapMetalWall and ConcreteWall.
    /// </summary>
    private static void InitNewConfigSystem_BuildLimitCfg()
    {
        GetListProperties(CydaFen.ObjID.LimitBuildCfg).Add(new LimitBuildCfg(new []
        {
            new Limit(4, CydaFen.ObjTag.Turret),
            new Limit(1, CydaFen.ObjTag.Chopper),
            new Limit(1, CydaFen.ObjTag.GunSmith),
            new Limit(80, CydaFen.ObjTag.Fence),
        }));
    }

    /// <summary>
    /// Each helper builds a fresh TagCfg for every object. Tags maps an enum Type, ObjTag or
    /// ObjPath, to the names of that enum's values as strings. A reader therefore has to compare
    /// against ToString of the same enum, and renaming an enum value changes the stored text.
    /// </summary>
    private static void InitNewConfigSystem_TagCfg()
    {
        GenTagForMines();
        
        GenTagForStructure();
        
        GenTagForCrates();
        
        GenTagForZombies();
        
        GenTagForWildLife();
        
        GenTagForFood();
    }

    /// <summary>
    /// Gives each consumable exactly one consume-style ObjTag and no ObjPath key, unlike the other
    /// tag helpers. Carrot, Seeds, CookedMeat, CarrotSoup, RawMeat and Berry get ConsumeByChew.
    /// FirstAidKit and Pill get ConsumeByHeal, while WaterBottle and BerryTea get ConsumeByDrink.
    /// </summary>
    private static void GenTagForFood()
    {
        var tagCfg = new TagCfg();
        // The key is the enum Type itself, and the value holds the tag names produced by ToString,
        // so the tag is stored as text and not as an enum value.
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.Carrot).Add(tagCfg);
        
        // tagCfg is reassigned to a new instance before each object. If one instance were shared,
        // any later change to one object's tags would also show on the others that hold it.
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.Seeds).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByHeal.ToString()
        });
        GetListProperties(CydaFen.ObjID.FirstAidKit).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByHeal.ToString()
        });
        GetListProperties(CydaFen.ObjID.Pill).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByDrink.ToString()
        });
        GetListProperties(CydaFen.ObjID.WaterBottle).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByDrink.ToString()
        });
        GetListProperties(CydaFen.ObjID.BerryTea).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.CookedMeat).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.CarrotSoup).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.RawMeat).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.ConsumeByChew.ToString()
        });
        GetListProperties(CydaFen.ObjID.Berry).Add(tagCfg);
    }

    /// <summary>
    /// Only Deer receives the WildLife path, and it gets only an ObjPath key. It carries no ObjTag
    /// list at all.
    /// </summary>
    private static void GenTagForWildLife()
    {
        var tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.WildLife.ToString()
        });
        GetListProperties(CydaFen.ObjID.Deer).Add(tagCfg);
    }

    /// <summary>
    /// All five zombie kinds, Walker, Skinner, Boomer, Creeper and Witcher, get the same pair:
    /// ObjTag Zombie and ObjPath Zombies. The same five IDs also get DmgCfg, StorageCfg, HPConfig
    /// and ExpPoint entries elsewhere in this class, so adding a new zombie kind means extending
    /// each of those initializers.
    /// </summary>
    private static void GenTagForZombies()
    {
        var tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Zombie.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.Zombies.ToString()
        });
        GetListProperties(CydaFen.ObjID.Walker).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Zombie.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.Zombies.ToString()
        });
        GetListProperties(CydaFen.ObjID.Skinner).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Zombie.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.Zombies.ToString()
        });
        GetListProperties(CydaFen.ObjID.Boomer).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Zombie.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.Zombies.ToString()
        });
        GetListProperties(CydaFen.ObjID.Creeper).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Zombie.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>
        {
            CydaFen.ObjPath.Zombies.ToString()
        });
        GetListProperties(CydaFen.ObjID.Witcher).Add(tagCfg);
    }

    /// <summary>
    /// Every buildable object gets ObjPath Structure, and some also get ObjTag values that other
    /// tables key on. Turret marks the four turret kinds and Rubble marks the four rubble sizes.
    /// GunSmith marks the bench and its workshop, Chopper marks both the Chopper and its workshop,
    /// and Fence marks the three wall kinds. RefinedMeltingFurnace and the other crafting buildings
    /// get the path alone.
    /// </summary>
    private static void GenTagForStructure()
    {
        var tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Turret.ToString()
        });
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Turret.ToString()
        });
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Turret.ToString()
        });
        GetListProperties(CydaFen.ObjID.BasicTurret).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Turret.ToString()
        });
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Rubble.ToString()
        });
        // The rubble IDs are the leftovers named by the ZombieAtkableCfg entries. Tagging them
        // with Structure gives them the same path as the buildings they replace.
        GetListProperties(CydaFen.ObjID.Rubble2x3).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Rubble.ToString()
        });
        GetListProperties(CydaFen.ObjID.Rubble2x2).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Rubble.ToString()
        });
        GetListProperties(CydaFen.ObjID.Rubble1x2).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Rubble.ToString()
        });
        GetListProperties(CydaFen.ObjID.Rubble1x1).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        // RefinedMeltingFurnace gets only the Structure path, with no ObjTag list, so no build
        // limit applies to it.
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.GunSmith.ToString()
        });
        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.GunSmith.ToString()
        });
        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(tagCfg);
       
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.SewingTable).Add(tagCfg);
        
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Chopper.ToString(),
            CydaFen.ObjTag.Vehicle.ToString()
        });
        // The Chopper carries both the Chopper and the Vehicle tags, while ChopperWorkShop below
        // carries only Chopper. Anything that selects by the Chopper tag therefore matches both
        // objects, but a Vehicle match finds only the finished Chopper.
        GetListProperties(CydaFen.ObjID.Chopper).Add(tagCfg);
       
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Chopper.ToString(),
        });
        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(tagCfg);
       

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.Well).Add(tagCfg);
       

        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(tagCfg);
        

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.WorkBench).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.TanningRack).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.GardenBed).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        GetListProperties(CydaFen.ObjID.CampFire).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Fence.ToString(),
            CydaFen.ObjTag.Fence_NoColumn.ToString()
        });
        // WoodFence alone carries Fence_NoColumn in addition to Fence. ScrapMetalWall and
        // ConcreteWall carry Fence only.
        GetListProperties(CydaFen.ObjID.WoodFence).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.Fence.ToString()
        });
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(tagCfg);
        
        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Structure.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>
        {
            CydaFen.ObjTag.Fence.ToString()
        });
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(tagCfg);
    }

    /// <summary>
    /// Tags the seven harvestable nodes with ObjPath Mine. These are the same seven IDs that
    /// InitNewConfigSystem_MineInfo gives a MineCfg and that the MapCfg weight tables place, so a
    /// new node type needs an entry in each of the three places.
    /// </summary>
    private static void GenTagForMines()
    {
        var tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.BerriesBush).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.PlantFiberBush).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.WoodStick).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.Rock).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.Tree).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.IronOreMine).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Mine.ToString()
        });
        GetListProperties(CydaFen.ObjID.LimeStoneMine).Add(tagCfg);
    }

    /// <summary>
    /// The three crate kinds each get both LootBox and the Crate path. None of them receives a
    /// ContainerCfg, MineCfg or HPConfig in this class.
    /// </summary>
    private static void GenTagForCrates()
    {
        var tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.LootBox.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Crate.ToString()
        });
        GetListProperties(CydaFen.ObjID.SupplyCrate).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.LootBox.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Crate.ToString()
        });
        GetListProperties(CydaFen.ObjID.MilitaryCrate).Add(tagCfg);

        tagCfg = new TagCfg();
        tagCfg.Tags.Add(typeof(CydaFen.ObjTag), new List<string>()
        {
            CydaFen.ObjTag.LootBox.ToString()
        });
        tagCfg.Tags.Add(typeof(CydaFen.ObjPath), new List<string>()
        {
            CydaFen.ObjPath.Crate.ToString()
        });
        GetListProperties(CydaFen.ObjID.EliteCrate).Add(tagCfg);
    }

    /// <summary>
    /// Only the Chopper has a VehicleCfg, with FuelType.Gas and a value of 100. The FuelCfg entries
    /// for GasCanister and GasBottle use the same FuelType.Gas.
    /// </summary>
    private static void InitNewConfigSystem_VehicleCfg()
    {
        GetListProperties(CydaFen.ObjID.Chopper).Add(new VehicleCfg(CydaFen.FuelType.Gas, 100));
    }

    /// <summary>
    /// Links each workshop to the object it becomes: ChopperWorkShop to Chopper, and
    /// GunSmithBenchWorkShop to GunSmithBench. In the geometry and rubble initializers each pair
    /// has the same size, 2 × 2 with Rubble2x2 for the chopper pair and 3 × 2 with Rubble2x3 for
    /// the gunsmith pair.
    /// </summary>
    private static void InitNewConfigSystem_FinalizeCfg()
    {
        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new FinalizeCfg(CydaFen.ObjID.Chopper));

        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new FinalizeCfg(CydaFen.ObjID.GunSmithBench));
    }

    /// <summary>
    /// Experience by object. The large nodes, Tree, IronOreMine and LimeStoneMine, give 40, and the
    /// four pick-up nodes give 10. Walker and Skinner give 50, Boomer 75, Creeper 120, Witcher 150
    /// and Deer 10.
    /// </summary>
    private static void InitNewConfigSystem_ExpPointCfg()
    {
        GetListProperties(CydaFen.ObjID.Tree).Add(new ExpPoint(40));
        GetListProperties(CydaFen.ObjID.IronOreMine).Add(new ExpPoint(40));
        GetListProperties(CydaFen.ObjID.LimeStoneMine).Add(new ExpPoint(40));
        GetListProperties(CydaFen.ObjID.Rock).Add(new ExpPoint(10));
        GetListProperties(CydaFen.ObjID.WoodStick).Add(new ExpPoint(10));
        GetListProperties(CydaFen.ObjID.PlantFiberBush).Add(new ExpPoint(10));
        GetListProperties(CydaFen.ObjID.BerriesBush).Add(new ExpPoint(10));

        GetListProperties(CydaFen.ObjID.Walker).Add(new ExpPoint(50));
        GetListProperties(CydaFen.ObjID.Skinner).Add(new ExpPoint(50));
        GetListProperties(CydaFen.ObjID.Boomer).Add(new ExpPoint(75));
        GetListProperties(CydaFen.ObjID.Witcher).Add(new ExpPoint(150));
        GetListProperties(CydaFen.ObjID.Creeper).Add(new ExpPoint(120));

        GetListProperties(CydaFen.ObjID.Deer).Add(new ExpPoint(10));
    }

    /// <summary>
    /// Builds one SaleCfg holding five pack lists and a single first-purchase pack, then stores it
    /// under ObjID.Sale, which serves only as a key. Each SalePack carries a product type, an id
    /// string, a title, a description and the ResourcePacks it grants. Every pack here uses
    /// IAPProductType.Consumable, and the id strings are unique across all the lists.
    /// </summary>
    private static void InitNewConfigSystem_SaleCfg()
    {
        var r = new SaleCfg();
        // mat_package_1 and mat_package_2 each hold 150 of a single resource. mat_package_5 holds
        // 2.5 times the amounts of mat_package_4, raising 100 to 250 and 50 to 125 in the same
        // four slots.
        r.listMaterialSale = new List<SalePack>
        {
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "mat_package_1",
                "Pine Log",
                "Can be cut into planks or used as fuel",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.PineLog, 150)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "mat_package_2",
                "Limestone",
                "Can be hewn into a stone block",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.LimeStone, 150)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "mat_package_3",
                "Basic Survivor Pack",
                "You won't get starve with these",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.LimeStone, 100),
                    new ResourcePack(CydaFen.ObjID.PineLog, 100),
                    new ResourcePack(CydaFen.ObjID.PlantFiber, 100),
                    new ResourcePack(CydaFen.ObjID.IronOre, 50)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "mat_package_4",
                "Building Survivor Pack", 
                "Decor your base with this",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.StoneBrick, 100),
                    new ResourcePack(CydaFen.ObjID.PinePlank, 100),
                    new ResourcePack(CydaFen.ObjID.Rope, 100),
                    new ResourcePack(CydaFen.ObjID.IronBar, 50)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "mat_package_5",
                "Building Super Pack", 
                "Moderate of material for your base.",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.StoneBrick, 250),
                    new ResourcePack(CydaFen.ObjID.PinePlank, 250),
                    new ResourcePack(CydaFen.ObjID.Rope, 250),
                    new ResourcePack(CydaFen.ObjID.IronBar, 125)
                }),
        };

        // food_package_1 mixes healing items with CookedMeat. food_package_2 holds 50 CookedMeat,
        // 50 BerryTea and 100 Berry, and food_package_3 holds 20 WaterBottle and 100 BerryTea.
        r.listFoodSale = new List<SalePack>
        {
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "food_package_1",
                "HP Pack",
                "Medical attention for zombie bite",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Pill, 10),
                    new ResourcePack(CydaFen.ObjID.FirstAidKit, 5),
                    new ResourcePack(CydaFen.ObjID.CookedMeat, 20),
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "food_package_2",
                "Food Pack",
                "Rather die fighting than starving to death",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.CookedMeat, 50),
                    new ResourcePack(CydaFen.ObjID.BerryTea, 50),
                    new ResourcePack(CydaFen.ObjID.Berry, 100),
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "food_package_3",
                "Water Pack",
                "Staying hydrated. Staying healthy",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.WaterBottle, 20),
                    new ResourcePack(CydaFen.ObjID.BerryTea, 100),
                }),
        };
        
        // The list keeps the order of the initializer, so vehicle_package_1 comes last, after
        // packages 2 and 3. Code that shows or indexes the list by position sees that order.
        r.listVehicleSale = new List<SalePack>
        {
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "vehicle_package_2",
                "Mechanic's Pack",
                "These mechanic parts are so hard to find this day.",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.ChopperGasTank, 1),
                    new ResourcePack(CydaFen.ObjID.Bolts, 5),
                    new ResourcePack(CydaFen.ObjID.ChopperWheel, 1),
                    new ResourcePack(CydaFen.ObjID.BallBearing, 5),
                    new ResourcePack(CydaFen.ObjID.ScrapMetal, 20),
                    new ResourcePack(CydaFen.ObjID.Wiring, 5),
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "vehicle_package_3",
                "Specialist's Pack",
                "Need vehicle to travel further ? What are you waiting for ?",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.EnginePart, 1),
                    new ResourcePack(CydaFen.ObjID.ChopperWheel, 1),
                    new ResourcePack(CydaFen.ObjID.GasCanister, 1),
                    new ResourcePack(CydaFen.ObjID.BallBearing, 10),
                    new ResourcePack(CydaFen.ObjID.ScrapMetal, 5),
                    new ResourcePack(CydaFen.ObjID.Wiring, 10),
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "vehicle_package_1",
                "Gasoline Pack",
                "Fuel for your vehicle",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.GasCanister, 10),
                })
        };
        
        // The first weapon pack holds one ActID.Shoot pistol and two melee weapons. The second
        // holds two of that pistol and one of each HoldRifle weapon.
        r.listWeaponSale = new List<SalePack>
        {
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "weapon_package_1",
                "Basic Weapon Pack",
                "Trouble with the infected ?. This is the solution.",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Glock, 1),
                    new ResourcePack(CydaFen.ObjID.MetalBat, 1),
                    new ResourcePack(CydaFen.ObjID.IronSpear, 1),
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "weapon_package_2",
                "Survivor Weapon Pack",
                "These firearms really hard to come by.",
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Glock, 2),
                    new ResourcePack(CydaFen.ObjID.M4A1, 1),
                    new ResourcePack(CydaFen.ObjID.AK47, 1),
                }),
            
        };

        // Coin amounts rise 25, 50, 75, 125, 250, 500, 1250 and 2500. From package 4 on, each step
        // doubles except the step from 500 to 1250, which is 2.5 times.
        r.listCoinSale = new List<SalePack>
        {
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_1",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 25)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_2",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 50)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_3",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 75)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_4",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 125)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_5",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 250)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_6",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 500)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_7",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 1250)
                }),
            new SalePack(
                CydaFen.IAPProductType.Consumable,
                "coin_package_8",
                string.Empty,
                string.Empty,
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.Coin, 2500)
                }),
        };
        
        // firstPaySale is a single pack held apart from the five lists, so code that walks the
        // lists never meets it.
        r.firstPaySale = new SalePack(
            CydaFen.IAPProductType.Consumable,
            "firstpay_package_1",
            "Saving Pack",
            "Only available on first charge only!",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.WaterBottle, 20),
                new ResourcePack(CydaFen.ObjID.BerryTea, 20),
                new ResourcePack(CydaFen.ObjID.CookedMeat, 20),
                new ResourcePack(CydaFen.ObjID.MetalBat, 1),
                new ResourcePack(CydaFen.ObjID.BasicBackpack, 1),
            });

        // Exactly one SaleCfg is added, so Get<SaleCfg>(ObjID.Sale) returns it.
        GetListProperties(CydaFen.ObjID.Sale).Add(r);
    }

    /// <summary>
    /// Marks ten items as wearable with a WearableCfg that takes no arguments. The same ten IDs
    /// also get a SlotConstraintsCfg, an InventoryInfoCfg with false and a BluePrintCfg. Only nine
    /// of them get a StateFortifyCfg; BasicBackpack gets a BackpackCfg instead.
    /// </summary>
    private static void InitNewConfigSystem_WearableCfg()
    {
        GetListProperties(CydaFen.ObjID.DadHat).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.Pants).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new WearableCfg());
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new WearableCfg());
    }

    /// <summary>
    /// The second argument is the rubble object left when the structure is destroyed, sized to
    /// match the structure. 2x2 structures leave Rubble2x2, 1x1 fences and walls and the CampFire
    /// leave Rubble1x1, the 2x1 TanningRack and WorkBench leave Rubble1x2, and the 3x2 gunsmith
    /// bench and its workshop leave Rubble2x3. WoodFence is the only entry whose number is 1
    /// instead of 2.
    /// </summary>
    private static void InitNewConfigSystem_ZombieAtkableCfg()
    {
        // Crates, mines, zombies and Deer get no entry here. Only the listed buildings and the
        // Chopper carry this config.
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));
        
        GetListProperties(CydaFen.ObjID.CampFire).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x1, 2));
        
        GetListProperties(CydaFen.ObjID.WoodFence).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x1, 1));

        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.Well).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.GardenBed).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.Chopper).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x1, 2));

        GetListProperties(CydaFen.ObjID.TanningRack).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x2, 2));

        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x3, 2));

        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x3, 2));

        GetListProperties(CydaFen.ObjID.SewingTable).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));

        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));
        
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x1, 2));

        GetListProperties(CydaFen.ObjID.WorkBench).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble1x2, 2));
        
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));
        
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));
        
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new ZombieAtkableCfg(
            CydaFen.ObjID.Rubble2x2, 2));
    }

    /// <summary>
    /// The three wall kinds, which share the Fence tag, are the only objects offered a Door
    /// variation. A new wall kind needs its own entry here to offer one.
    /// </summary>
    private static void InitNewConfigSystem_BuildVariationCfg()
    {
        GetListProperties(CydaFen.ObjID.WoodFence).Add(new BuildVariationCfg(new List<CydaFen.BuildVarID>()
        {
            CydaFen.BuildVarID.Door
        }));
        
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new BuildVariationCfg(new List<CydaFen.BuildVarID>()
        {
            CydaFen.BuildVarID.Door
        }));
        
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new BuildVariationCfg(new List<CydaFen.BuildVarID>()
        {
            CydaFen.BuildVarID.Door
        }));
    }

    /// <summary>
    /// Each map ID gets a SpawnCfg holding a list of SpawnInfo groups, and each group has a number,
    /// a flag and weights per ObjID. The weights in every group sum to 1: CountrySide's zombies 0.5
    /// + 0.25 + 0.25, CrashSite's 0.25 + 0.75, Church's 0.5 + 0.5, and each Deer group 1 alone.
    /// PlayerHome has only the Deer group.
    /// </summary>
    private static void InitNewConfigSystem_SpawnCfg()
    {
        GetListProperties(CydaFen.ObjID.PlayerHome).Add(new SpawnCfg(new List<SpawnInfo>()
        {
            new SpawnInfo(2, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Deer, 1f}
            })
        }));
        
        GetListProperties(CydaFen.ObjID.CountrySide).Add(new SpawnCfg(new List<SpawnInfo>()
        {
            new SpawnInfo(10, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Skinner, 0.5f},
                {CydaFen.ObjID.Walker, 0.25f},
                {CydaFen.ObjID.Boomer, 0.25f},
            }),
            new SpawnInfo(2, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Deer, 1f}
            })
        }));
        
        GetListProperties(CydaFen.ObjID.CrashSite).Add(new SpawnCfg(new List<SpawnInfo>()
        {
            new SpawnInfo(6, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Creeper, 0.25f},
                {CydaFen.ObjID.Witcher, 0.75f}
            }),
            new SpawnInfo(2, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Deer, 1f}
            })
        }));
        
        GetListProperties(CydaFen.ObjID.Church).Add(new SpawnCfg(new List<SpawnInfo>()
        {
            new SpawnInfo(10, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Skinner, 0.5f},
                {CydaFen.ObjID.Walker, 0.5f},
            }),
            new SpawnInfo(2, true, new Dictionary<CydaFen.ObjID, float>()
            {
                {CydaFen.ObjID.Deer, 1f}
            })
        }));
    }

    /// <summary>
    /// Performs no file access itself. It sets the general tuning values and game-wide tables, then
    /// runs LoadFromCode, and it is the only entry point that fills both the static fields and the
    /// table.
    /// </summary>
    public static void LoadFromDisk()
    {
        // Calling LoadFromDisk twice runs both steps again. The fields are reassigned to the same
        // values, but a second copy of every table entry is appended behind the first.
        InitNewConfigSystem_GeneralCfgInfo();
        
        LoadFromCode();
    }

    /// <summary>
    /// Gives a StorageCfg of 10 to SmallWareHouse, the five zombie kinds and Deer. SmallWareHouse
    /// is the only structure that has one.
    /// </summary>
    private static void InitNewConfigSystem_StorageCfg()
    {
        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Walker).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Skinner).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Creeper).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Boomer).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Witcher).Add(new StorageCfg(10));
        GetListProperties(CydaFen.ObjID.Deer).Add(new StorageCfg(10));
    }

    private static void
        InitNewConfigSystem_ConstraintsCfg()
    {
        // Assigns each equippable or consumable its slot: Hat, Top, Bottom, Shoe or Backpack for
        // the wearables, and Weapon for every tool and weapon, hatchets and pickaxes included. All
        // ten consumables, Pill, FirstAidKit and Seeds included, get Food. Each entry takes an
        // array so that it could list several slots, but every entry here lists one.
        GetListProperties(CydaFen.ObjID.DadHat).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Hat
        }));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Top
        }));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Top
        }));
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Top
        }));
        GetListProperties(CydaFen.ObjID.Pants).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Bottom
        }));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Bottom
        }));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Bottom
        }));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Shoe
        }));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Shoe
        }));
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Backpack
        }));

        GetListProperties(CydaFen.ObjID.IronSpear).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.Glock).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.M4A1).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));
        GetListProperties(CydaFen.ObjID.AK47).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Weapon
        }));

        GetListProperties(CydaFen.ObjID.Berry).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.RawMeat).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.CookedMeat).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.CarrotSoup).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.BerryTea).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.WaterBottle).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.Pill).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.FirstAidKit).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.Seeds).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
        GetListProperties(CydaFen.ObjID.Carrot).Add(new SlotConstraintsCfg(new[]
        {
            CydaFen.SlotConstraintsID.Food
        }));
    }

    /// <summary>
    /// Attaches a ProductionCfg to each crafting structure, holding a recipe list, a list of
    /// accepted fuel IDs and a float. Each Recipe takes input packs, one output pack and a number.
    /// Only CampFire, MeltingFurnace and RefinedMeltingFurnace name fuels; the rest pass an empty
    /// list. CampFire is the only one whose float is not 1; it uses 1.5.
    /// </summary>
    private static void InitNewConfigSystem_ProductionCfg()
    {
        // Built as a local because only CampFire uses it. It holds three cooking recipes: RawMeat
        // to CookedMeat at 120, Berry to BerryTea at 120, and Carrot to CarrotSoup at 240.
        var recipes = new List<Recipe>
        {
            new Recipe
            (
                new List<ResourcePack>
                {
                    new ResourcePack(CydaFen.ObjID.RawMeat, 1)
                },
                new ResourcePack
                (
                    CydaFen.ObjID.CookedMeat, 1
                ),
                120
            ),
            new Recipe
            (
                new List<ResourcePack>()
                {
                    new ResourcePack(
                        CydaFen.ObjID.Berry, 1)
                },
                new ResourcePack
                    (
                        CydaFen.ObjID.BerryTea, 1
                    ),
                120
            ),
            new Recipe
            (
                new List<ResourcePack>()
                {
                    new ResourcePack(
                        CydaFen.ObjID.Carrot, 1)
                },
                new ResourcePack
                    (
                        CydaFen.ObjID.CarrotSoup, 1
                    ),
                240
            )
        };
        // CampFire accepts PineLog and PlantFiber as fuel, while the furnaces accept PineLog and
        // PinePlank.
        GetListProperties(CydaFen.ObjID.CampFire).Add(new ProductionCfg(
            recipes,
            new List<CydaFen.ObjID>{CydaFen.ObjID.PineLog,CydaFen.ObjID.PlantFiber},
            1.5f));

        // A single recipe turns one PineLog into one PinePlank at 240. PinePlank has the higher
        // FuelCfg value, 120 against PineLog's 80.
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.PinePlank, 1),
                    240
                ),
            },
            new List<CydaFen.ObjID>(),
            1f));

        // Chains two recipes: 2 PlantFiber make one PieceOfCloth, and 2 PieceOfCloth make one
        // ThickFabric, both at 120. One ThickFabric therefore costs 4 PlantFiber in total.
        GetListProperties(CydaFen.ObjID.SewingTable).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PlantFiber, 2)
                    },
                    new ResourcePack(CydaFen.ObjID.PieceOfCloth, 1),
                    120
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PieceOfCloth, 2)
                    },
                    new ResourcePack(CydaFen.ObjID.ThickFabric, 1),
                    120
                ),
            },
            new List<CydaFen.ObjID>(),
            1f));

        // Two recipes make IronBar: 2 IronOre at 240, or 4 ScrapMetal at 120. The scrap route has
        // half the number but needs twice as many inputs.
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.IronOre, 2)
                    },
                    new ResourcePack(CydaFen.ObjID.IronBar, 1),
                    240
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.ScrapMetal, 4)
                    },
                    new ResourcePack(CydaFen.ObjID.IronBar, 1),
                    120
                ),
            },
            new List<CydaFen.ObjID> {CydaFen.ObjID.PineLog, CydaFen.ObjID.PinePlank},
            1f));


        // The only recipe in this method with two inputs: one IronBar plus one AluminiumBar give
        // one SteelBar. Its number, 5400, is the largest in the method.
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new ProductionCfg(
            new List<Recipe>
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.IronBar, 1),
                        new ResourcePack(CydaFen.ObjID.AluminiumBar, 1),
                    },
                    new ResourcePack(CydaFen.ObjID.SteelBar, 1),
                    5400
                )
            },
            new List<CydaFen.ObjID> {CydaFen.ObjID.PineLog, CydaFen.ObjID.PinePlank},
            1f));

        // One LimeStone gives one StoneBrick at 240.
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.LimeStone, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.StoneBrick, 1),
                    240
                )
            },
            new List<CydaFen.ObjID>(),
            1f
        ));

        // All four recipes share the number 2800. IronPlate feeds the Nails recipe, so one IronBar
        // becomes two Nails after two runs.
        GetListProperties(CydaFen.ObjID.WorkBench).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.IronBar, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.IronPlate, 1),
                    2800
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.IronPlate, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.Nails, 2),
                    2800
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.AluminiumBar, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.AluminiumPlate, 1),
                    2800
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.SteelBar, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.SteelPlate, 1),
                    2800
                ),
            },
            new List<CydaFen.ObjID>(),
            1f
        ));


        // Uses one EmptyBottle for each WaterBottle, which matches the SubContentCfg that lists
        // EmptyBottle inside WaterBottle.
        GetListProperties(CydaFen.ObjID.Well).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.EmptyBottle, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.WaterBottle, 1),
                    600
                ),
            },
            new List<CydaFen.ObjID>(),
            1f
        ));

        // One Seeds gives two Carrot at 3600; like the Nails recipe, it yields two units from a
        // single input.
        GetListProperties(CydaFen.ObjID.GardenBed).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.Seeds, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.Carrot, 2),
                    3600
                ),
            },
            new List<CydaFen.ObjID>(),
            1f
        ));

        // Makes AnimalHide into Leather and 2 PlantFiber into Rope, both at 240. SewingTable also
        // takes 2 PlantFiber, but turns them into a PieceOfCloth at 120.
        GetListProperties(CydaFen.ObjID.TanningRack).Add(new ProductionCfg(
            new List<Recipe>()
            {
                new Recipe
                (
                    new List<ResourcePack>()
                    {
                        new ResourcePack
                        (
                            CydaFen.ObjID.AnimalHide, 1
                        ),
                    },
                    new ResourcePack
                    (
                        CydaFen.ObjID.Leather, 1
                    ),
                    240
                ),
                new Recipe
                (
                    new List<ResourcePack>()
                    {
                        new ResourcePack
                        (
                            CydaFen.ObjID.PlantFiber, 2
                        ),
                    },
                    new ResourcePack
                    (
                        CydaFen.ObjID.Rope, 1
                    ),
                    240
                ),
            },
            new List<CydaFen.ObjID>(),
            1f));


        // Turns whole firearms back into WeaponParts, all at 3600. The HoldPistol weapon gives 1,
        // and the two HoldRifle weapons give 2 each.
        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(new ProductionCfg(
            new List<Recipe>
            {
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.Glock, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.WeaponParts, 1),
                    3600
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.M4A1, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.WeaponParts, 2),
                    3600
                ),
                new Recipe(
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.AK47, 1)
                    },
                    new ResourcePack(CydaFen.ObjID.WeaponParts, 2),
                    3600
                ),
            },
            new List<CydaFen.ObjID>(),
            1f
        ));
        
    }

    /// <summary>
    /// Heat fuels are PinePlank at 120 and PineLog at 80, so one plank equals 1.5 logs. Gas fuels
    /// are GasCanister at 50 and GasBottle at 15. The two furnaces accept exactly the two Heat
    /// items as fuel.
    /// </summary>
    private static void InitNewConfigSystem_FuelCfg()
    {
        GetListProperties(CydaFen.ObjID.PinePlank).Add(new FuelCfg(
            CydaFen.FuelType.Heat,
            120
        ));
        
        GetListProperties(CydaFen.ObjID.PineLog).Add(new FuelCfg(
            CydaFen.FuelType.Heat,
            80
        ));
        
        // GasCanister gives 50 and GasBottle gives 15, so one canister equals about 3.3 bottles.
        GetListProperties(CydaFen.ObjID.GasCanister).Add(new FuelCfg(
            CydaFen.FuelType.Gas,
            50
        ));
        
        GetListProperties(CydaFen.ObjID.GasBottle).Add(new FuelCfg(
            CydaFen.FuelType.Gas,
            15
        ));
    }

    /// <summary>
    /// Sets the footprint of each placeable object as two ints. Where the two numbers differ, the
    /// larger comes first: TanningRack, WorkBench and Rubble1x2 use (2, 1), and the gunsmith pair
    /// and Rubble2x3 use (3, 2). The rubble ID names put the smaller number first.
    /// </summary>
    private static void InitNewConfigSystem_GeometryCfgInfo()
    {
        //size 1
        GetListProperties(CydaFen.ObjID.CampFire).Add(new GeometryCfg(1, 1));
        // The three wall kinds take one cell each, so each wall has a matching one-cell rubble.
        GetListProperties(CydaFen.ObjID.WoodFence).Add(new GeometryCfg(1, 1));
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new GeometryCfg(1, 1));
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new GeometryCfg(1, 1));

        //size 4
        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new GeometryCfg(2, 2));
        // These buildings all use (2, 2), the same footprint as Rubble2x2 further down.
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.Well).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.GardenBed).Add(new GeometryCfg(2, 2));
        
        //size 2
        GetListProperties(CydaFen.ObjID.TanningRack).Add(new GeometryCfg(2, 1));

        // The workshop and the Chopper it becomes through FinalizeCfg share (2, 2), so they take
        // the same four cells.
        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new GeometryCfg(2, 2));

        GetListProperties(CydaFen.ObjID.Chopper).Add(new GeometryCfg(2, 2));

        GetListProperties(CydaFen.ObjID.SewingTable).Add(new GeometryCfg(2, 2));
        
        // This 3x2 footprint matches Rubble2x3, which GunSmithBenchWorkShop and GunSmithBench
        // both leave in InitNewConfigSystem_ZombieAtkableCfg.
        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new GeometryCfg(3, 2));
        
        // GunSmithBench repeats its workshop's (3, 2), which gives the FinalizeCfg pair a matching
        // footprint.
        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(new GeometryCfg(3, 2));

        //size 2
        GetListProperties(CydaFen.ObjID.WorkBench).Add(new GeometryCfg(2, 1));

        //rubble
        GetListProperties(CydaFen.ObjID.Rubble1x1).Add(new GeometryCfg(1, 1));
        // Each rubble footprint equals the footprint of the structures that leave it; for example
        // Rubble2x3 at (3, 2) covers the six cells of a gunsmith bench.
        GetListProperties(CydaFen.ObjID.Rubble1x2).Add(new GeometryCfg(2, 1));
        GetListProperties(CydaFen.ObjID.Rubble2x2).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.Rubble2x3).Add(new GeometryCfg(3, 2));


        //mine
        GetListProperties(CydaFen.ObjID.Tree).Add(new GeometryCfg(1, 1));
        // LimeStoneMine and IronOreMine take 2 × 2, while Tree takes 1 × 1 even though it shares
        // their 100 HP and 40 experience.
        GetListProperties(CydaFen.ObjID.LimeStoneMine).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.IronOreMine).Add(new GeometryCfg(2, 2));
        GetListProperties(CydaFen.ObjID.Rock).Add(new GeometryCfg(1, 1));
        GetListProperties(CydaFen.ObjID.WoodStick).Add(new GeometryCfg(1, 1));
        GetListProperties(CydaFen.ObjID.BerriesBush).Add(new GeometryCfg(1, 1));
        GetListProperties(CydaFen.ObjID.PlantFiberBush).Add(new GeometryCfg(1, 1));
    }

    private static void InitNewConfigSystem_HPCfgInfo()
    {
        // Despite its name, this local of 100 is also used for most structures. Changing it
        // changes Tree, the two mines, CampFire, ConcreteWall, BasicTurret and most buildings at
        // once.
        var standardNaturalResourceHP = 100;

        //Mine
        GetListProperties(CydaFen.ObjID.Tree).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.LimeStoneMine).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.IronOreMine).Add(new HPConfig(standardNaturalResourceHP));
        // The four pick-up nodes get 1, a hundredth of the large nodes' 100.
        GetListProperties(CydaFen.ObjID.Rock).Add(new HPConfig(1));
        GetListProperties(CydaFen.ObjID.WoodStick).Add(new HPConfig(1));
        GetListProperties(CydaFen.ObjID.BerriesBush).Add(new HPConfig(1));
        GetListProperties(CydaFen.ObjID.PlantFiberBush).Add(new HPConfig(1));

        //Construct
        GetListProperties(CydaFen.ObjID.CampFire).Add(new HPConfig(standardNaturalResourceHP));
        // The walls step 20, 50 and then 100 for ConcreteWall, which uses the shared local.
        GetListProperties(CydaFen.ObjID.WoodFence).Add(new HPConfig(20));
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new HPConfig(50));
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new HPConfig(standardNaturalResourceHP));

        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.Well).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.GardenBed).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.TanningRack).Add(new HPConfig(standardNaturalResourceHP));

        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.Chopper).Add(new HPConfig(standardNaturalResourceHP));
        
        GetListProperties(CydaFen.ObjID.SewingTable).Add(new HPConfig(standardNaturalResourceHP));
        
        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(new HPConfig(standardNaturalResourceHP));
        GetListProperties(CydaFen.ObjID.WorkBench).Add(new HPConfig(standardNaturalResourceHP));

        //Animal
        GetListProperties(CydaFen.ObjID.Walker).Add(new HPConfig(40));
        // Boomer has the most HP of the zombie kinds at 240, three times the Skinner's 80. Walker
        // has 40, Creeper 100, Witcher 80 and Deer 25.
        GetListProperties(CydaFen.ObjID.Skinner).Add(new HPConfig(80));
        GetListProperties(CydaFen.ObjID.Boomer).Add(new HPConfig(240));
        GetListProperties(CydaFen.ObjID.Creeper).Add(new HPConfig(100));
        GetListProperties(CydaFen.ObjID.Witcher).Add(new HPConfig(80));
        GetListProperties(CydaFen.ObjID.Deer).Add(new HPConfig(25));

        //Turret
        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new HPConfig(standardNaturalResourceHP));
        // Turret HP rises 100, 150, 200 and 300 from BasicTurret to WarfareTurret.
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new HPConfig(150));
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new HPConfig(200));
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new HPConfig(300));

        //player
        GetListProperties(CydaFen.ObjID.MainPlayer).Add(new HPConfig(100));
    }

    /// <summary>
    /// Each map ID gets a MapCfg holding an int, three more ints, weights per node ObjID, and a
    /// table keyed by plain strings. The string keys "thread", "Wood", "Lime Stone" and "Loot" are
    /// matched as text, so a reader must use these exact spellings, including case and the space.
    /// </summary>
    private static void InitNewConfigSystem_MapCfgInfo()
    {
        // PlayerHome, CountrySide and Church share the same seven node weights of 0.142 each,
        // which sum to 0.994.
        GetListProperties(CydaFen.ObjID.PlayerHome).Add(new MapCfg
            (
                40,
                0, 0, 0,
                new Dictionary<CydaFen.ObjID, float>
                {
                    {CydaFen.ObjID.LimeStoneMine, 0.142f},
                    {CydaFen.ObjID.Tree, 0.142f},
                    {CydaFen.ObjID.Rock, 0.142f},
                    {CydaFen.ObjID.WoodStick, 0.142f},
                    {CydaFen.ObjID.BerriesBush, 0.142f},
                    {CydaFen.ObjID.PlantFiberBush, 0.142f},
                    {CydaFen.ObjID.IronOreMine, 0.142f},
                },
                new Dictionary<string, float>
                {
                    {"thread", 1},
                    {"Wood", 2},
                    {"Lime Stone", 1},
                    {"Loot", 1}
                }
            )
        );

        // CountrySide and Church differ from PlayerHome only in the three middle ints, which are
        // 1, 1, 3 instead of 0, 0, 0.
        GetListProperties(CydaFen.ObjID.CountrySide).Add(new MapCfg
            (
                40,
                1, 1, 3,
                new Dictionary<CydaFen.ObjID, float>
                {
                    {CydaFen.ObjID.LimeStoneMine, 0.142f},
                    {CydaFen.ObjID.Tree, 0.142f},
                    {CydaFen.ObjID.Rock, 0.142f},
                    {CydaFen.ObjID.WoodStick, 0.142f},
                    {CydaFen.ObjID.BerriesBush, 0.142f},
                    {CydaFen.ObjID.PlantFiberBush, 0.142f},
                    {CydaFen.ObjID.IronOreMine, 0.142f},
                },
                new Dictionary<string, float>
                {
                    {"thread", 1},
                    {"Wood", 2},
                    {"Lime Stone", 1},
                    {"Loot", 1}
                }
            )
        );

        GetListProperties(CydaFen.ObjID.Church).Add(new MapCfg
            (
                40,
                1, 1, 3,
                new Dictionary<CydaFen.ObjID, float>
                {
                    {CydaFen.ObjID.LimeStoneMine, 0.142f},
                    {CydaFen.ObjID.Tree, 0.142f},
                    {CydaFen.ObjID.Rock, 0.142f},
                    {CydaFen.ObjID.WoodStick, 0.142f},
                    {CydaFen.ObjID.BerriesBush, 0.142f},
                    {CydaFen.ObjID.PlantFiberBush, 0.142f},
                    {CydaFen.ObjID.IronOreMine, 0.142f},
                },
                new Dictionary<string, float>
                {
                    {"thread", 1},
                    {"Wood", 2},
                    {"Lime Stone", 1},
                    {"Loot", 1}
                }
            )
        );

        // CrashSite has the smallest first value, 5 against 40, and a single node type, Tree with
        // weight 1. Its string table sets "Lime Stone" to 0, and it raises "thread" to 2 and
        // "Loot" to 3.
        GetListProperties(CydaFen.ObjID.CrashSite).Add(new MapCfg
        (
            5,
            0, 0, 0,
            new Dictionary<CydaFen.ObjID, float>
            {
                {CydaFen.ObjID.Tree, 1f},
            },
            new Dictionary<string, float>
            {
                {"thread", 2},
                {"Wood", 1},
                {"Lime Stone", 0},
                {"Loot", 3}
            }
        ));
    }

    /// <summary>
    /// BackpackCfg(5) matches the five additional pieces promised in the BasicBackpack description
    /// text. The number and the text are separate values, so changing one leaves the other as it
    /// was.
    /// </summary>
    private static void InitNewConfigSystem_BackpackCfgInfo()
    {
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new BackpackCfg(5));
    }

    /// <summary>
    /// Weapons get a WeaponCfg with an int, two floats, an ActID, a hold style, a bool and a sound
    /// key. Turrets and zombies get the plainer DmgCfg of an int and two floats. Every melee entry,
    /// Fist included, passes true and string.Empty, while the three ActID.Shoot weapons pass false
    /// and a named sound key.
    /// </summary>
    private static void InitNewConfigSystem_DmgCfgInfo()
    {
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new WeaponCfg
        (
            7,
            1f,
            1.5f,
            CydaFen.ActID.Slash,
            CydaFen.WeaponHoldID.OneHand,
            true,
            string.Empty
        ));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new WeaponCfg
            (
                8,
                1f,
                1.5f,
                CydaFen.ActID.Slash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );

        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new WeaponCfg
            (
                7,
                1f,
                1.5f,
                CydaFen.ActID.Slash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new WeaponCfg
            (
                8,
                1f,
                1.5f,
                CydaFen.ActID.Slash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );
        // Spears pass 3 as the second float, where hatchets, pickaxes, bats and the Crowbar pass
        // 1.5 and Fist passes 1. IronSpear doubles StoneSpear's first value, 30 against 15.
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new WeaponCfg
            (
                15,
                1f,
                3f,
                CydaFen.ActID.Thrust,
                CydaFen.WeaponHoldID.HoldLikeSpear,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.IronSpear).Add(new WeaponCfg
            (
                30,
                1f,
                3f,
                CydaFen.ActID.Thrust,
                CydaFen.WeaponHoldID.HoldLikeSpear,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new WeaponCfg
            (
                20,
                1f,
                1.5f,
                CydaFen.ActID.Bash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new WeaponCfg
            (
                25,
                1f,
                1.5f,
                CydaFen.ActID.Bash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new WeaponCfg
            (
                17,
                1f,
                1.5f,
                CydaFen.ActID.Bash,
                CydaFen.WeaponHoldID.OneHand,
                true,
                string.Empty
            )
        );
        // Fist is configured like any other weapon, under ObjID.Fist, with ActID.Punch and
        // WeaponHoldID.Fist.
        GetListProperties(CydaFen.ObjID.Fist).Add(new WeaponCfg
            (
                6,
                1f,
                1f,
                CydaFen.ActID.Punch,
                CydaFen.WeaponHoldID.Fist,
                true,
                string.Empty
            )
        );
        GetListProperties(CydaFen.ObjID.Glock).Add(new WeaponCfg
            (
                20,
                1f,
                1f,
                CydaFen.ActID.Shoot,
                CydaFen.WeaponHoldID.HoldPistol,
                false,
                "GlockFireSound"
            )
        );
        // The two HoldRifle weapons pass 0.15 as the first float, where every other weapon passes
        // 1, so they are the only entries below 1 there.
        GetListProperties(CydaFen.ObjID.M4A1).Add(new WeaponCfg
            (
                12,
                0.15f,
                1f,
                CydaFen.ActID.Shoot,
                CydaFen.WeaponHoldID.HoldRifle,
                false,
                "M4A1FireSound"
            )
        );
        GetListProperties(CydaFen.ObjID.AK47).Add(new WeaponCfg
            (
                15,
                0.15f,
                1f,
                CydaFen.ActID.Shoot,
                CydaFen.WeaponHoldID.HoldRifle,
                false,
                "AK47FireSound"
            )
        );
        // Across the four turret tiers the int rises 10, 14, 20, 35, while the first float falls
        // 1.2, 1, 0.75, 0.5. The second float is 1 for all four.
        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new DmgCfg(10, 1.2f, 1f));
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new DmgCfg(14, 1f, 1f));
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new DmgCfg(20, 0.75f, 1f));
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new DmgCfg(35, 0.5f, 1f));

        // Creeper is the only DmgCfg whose second float is not 1; it uses 2. Its middle argument
        // is the int literal 1, which C# converts to float implicitly. Among the zombies, Witcher
        // has the largest first float, 2.
        GetListProperties(CydaFen.ObjID.Creeper).Add(new DmgCfg(40, 1, 2f));
        GetListProperties(CydaFen.ObjID.Walker).Add(new DmgCfg(6, 1f, 1f));
        GetListProperties(CydaFen.ObjID.Skinner).Add(new DmgCfg(6, 1f, 1f));
        GetListProperties(CydaFen.ObjID.Boomer).Add(new DmgCfg(30, 1f, 1f));
        GetListProperties(CydaFen.ObjID.Witcher).Add(new DmgCfg(15, 2f, 1f));
    }

    /// <summary>
    /// StateFortifyCfg's first value climbs within each slot: T_Shirt 3, BB_T_Shirt 4,
    /// Reinforced_BB_T_Shirt 5; Pants 3, JeanPants 4, Reinforced_JeanPants 5; Sneakers 1,
    /// FreeRunSneakers 2. The second value is 0 in every entry.
    /// </summary>
    private static void InitNewConfigSystem_EquipmentCfgInfo()
    {
        GetListProperties(CydaFen.ObjID.DadHat).Add(new StateFortifyCfg(1, 0));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new StateFortifyCfg(3, 0));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new StateFortifyCfg(4, 0));
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new StateFortifyCfg(5, 0));
        GetListProperties(CydaFen.ObjID.Pants).Add(new StateFortifyCfg(3, 0));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new StateFortifyCfg(4, 0));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new StateFortifyCfg(5, 0));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new StateFortifyCfg(1, 0));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new StateFortifyCfg(2, 0));
    }

    /// <summary>
    /// Fills the game-wide tables and the rate fields, and runs only from LoadFromDisk. The
    /// tutorial, mission and achievement tables are stored under ObjIDs that exist only as keys.
    /// The field assignments at the end overwrite, so running this again resets them to the same
    /// values, while the table entries pile up.
    /// </summary>
    private static void InitNewConfigSystem_GeneralCfgInfo()
    {
        // Each Tutorial holds an id string, a title and a list of step lines. The text is fixed,
        // so tut4's "every 24 hours" does not follow zombieHordAtkInterval if that field changes.
        GetListProperties(CydaFen.ObjID.TutorialCfg).Add(new TutorialCfg(new List<Tutorial>
        {
            new Tutorial
            (
                "tut1",
                "Harvesting Resource",
                new List<string>
                {
                    "Target your cross hair to resource until its highlight in white",
                    "Touch pick up button",
                    "Your resource will be contain in your inventory"
                }
            ),
            new Tutorial
            (
                "tut2",
                "Item duration",
                new List<string>
                {
                    "When using items, items durability will decrease",
                    "This indicator show your item durability",
                    "When reached zero, your item will be destroyed"
                }
            ),
            new Tutorial
            (
                "tut3",
                "Crafting items",
                new List<string>
                {
                    "You can craft items by touch this button",
                    "You need skill point to learn before crafting. Each time you level up you will get skill point",
                    "After learning you can build or craft items. Crafting or building need resources."
                }
            ),
            new Tutorial
            (
                "tut4",
                "Defending your base",
                new List<string>
                {
                    "Zombie hord will attack your base every 24 hours",
                    "Try your best to build and defense your base during this item",
                    "When zombie destroyed your structure. You can salvage resources from rubble."
                }
            ),
            new Tutorial
            (
                "tut5",
                "Building",
                new List<string>
                {
                    "Touch wrench icon to open crafing view. Touch on structure button. Select structure to build",
                    "Touch build button to open building mode.",
                    "After placing your structure, touch check mark button to confirm build."
                }
            ),
            new Tutorial
            (
                "tut6",
                "Melee Combat",
                new List<string>
                {
                    "Melee combat triggered when you don't have weapon or having melee weapon in weapon slot",
                    "Trigger melee combat action by press attack button. Your attack will miss if you not aim your cross-hair at target.",
                    "If you successfully land a hit, it will interrupt zombie attack."
                }
            )
        }));

        // Each Mission holds an ID, a label, a count and a reward list. WatchVideo needs 3,
        // BuyAnyFromShop needs 1, the two collect missions need 20, and the water and cooked-meat
        // missions need 10. Every reward is PineLog plus LimeStone, 5 of each except
        // BuyAnyFromShop, which gives 10 of each.
        GetListProperties(CydaFen.ObjID.MissionCfg)
            .Add(new MissionCfg(new List<Mission>
            {
                new Mission(
                    CydaFen.MissionID.WatchVideo,
                    "Watch video",
                    3,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 5),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                    }
                ),
                new Mission(
                    CydaFen.MissionID.BuyAnyFromShop,
                    "Buy any item from shop",
                    1,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 10),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 10),
                    }
                ),
                new Mission(
                    CydaFen.MissionID.CollectPineLog,
                    "Collect Pine logs",
                    20,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 5),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                    }
                ),
                new Mission(
                    CydaFen.MissionID.CollectLimeStone,
                    "Collect Lime stone",
                    20,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 5),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                    }
                ),
                new Mission(
                    CydaFen.MissionID.DrinkingWater,
                    "Drinking water",
                    10,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 5),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                    }
                ),
                new Mission(
                    CydaFen.MissionID.UseCookedMeat,
                    "Use cooked meat",
                    10,
                    new List<ResourcePack>
                    {
                        new ResourcePack(CydaFen.ObjID.PineLog, 5),
                        new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                    }
                ),
            }));

        // Each Achievement carries three Vector2Int tiers in which both components rise; for
        // example BuyAnyFromShop goes (1, 25), (10, 250), (20, 500). WatchVideo starts at (10,
        // 25), while the others start at (10, 10).
        GetListProperties(CydaFen.ObjID.AchievementCfg)
            .Add(new AchievementCfg(new List<Achievement>()
            {
                new Achievement(
                    CydaFen.AchievementID.WatchVideo,
                    "Watch video",
                    new List<Vector2Int>()
                    {
                        new Vector2Int(10, 25),
                        new Vector2Int(50, 50),
                        new Vector2Int(100, 100)
                    }
                ),
                new Achievement(
                    CydaFen.AchievementID.BuyAnyFromShop,
                    "Buy any item from shop",
                    new List<Vector2Int>()
                    {
                        new Vector2Int(1, 25),
                        new Vector2Int(10, 250),
                        new Vector2Int(20, 500)
                    }
                ),
                new Achievement(
                    CydaFen.AchievementID.UseAnyFood,
                    "Consume any food",
                    new List<Vector2Int>()
                    {
                        new Vector2Int(10, 10),
                        new Vector2Int(50, 50),
                        new Vector2Int(100, 100)
                    }
                ),
                new Achievement(
                    CydaFen.AchievementID.CollectPineLogs,
                    "Collect Pine logs",
                    new List<Vector2Int>()
                    {
                        new Vector2Int(10, 10),
                        new Vector2Int(50, 50),
                        new Vector2Int(100, 100)
                    }
                ),
                new Achievement(
                    CydaFen.AchievementID.CollectLimeStone,
                    "Collect Lime stone",
                    new List<Vector2Int>()
                    {
                        new Vector2Int(10, 10),
                        new Vector2Int(50, 50),
                        new Vector2Int(100, 100)
                    }
                ),
            }));
        
        // The rate fields are written only here, after the tables. Anything that read them earlier
        // in this method would still see 0.
        hungerLostPerSec = 0.08f;
        
        thirstLostPerSec = 0.08f;

        hpLostPerSecByStarve = 1;

        // Both literals have more digits than a float holds, about seven significant digits, so
        // the value actually stored is rounded.
        energyCostPerUnit = 0.017368421f;
        
        gasCostPerUnit = 0.031578947f;
        
        energyRestoreTimePerUnit = 300;

        // Walking is set to 0.94736844 and running to 0.007894737, in separate fields from
        // timeReduceWhenRun.
        walkTimeCostPerUnit = 0.94736844f;

        runTimeCostPerUnit = 0.007894737f;
        
        timeReduceWhenRun = 0.05f;
        
        timeReduceWhenDrive = 0.025f;

        // startCoin is 9; it is assigned here and nowhere else in this class.
        startCoin = 9;

        zombieHordAtkInterval = 86400;

        zombieHordAtkDuration = 30 * 60;
    }

    /// <summary>
    /// Each FoodCfg takes three ints. The ConsumeByDrink items, WaterBottle and BerryTea, have
    /// their largest value in the second position (50 and 30). The ConsumeByHeal items, Pill and
    /// FirstAidKit, have a value only in the third position (40 and 100).
    /// </summary>
    private static void InitNewConfigSystem_FoodCfg()
    {
        GetListProperties(CydaFen.ObjID.Berry).Add(new FoodCfg(2, 1, 5));
        GetListProperties(CydaFen.ObjID.RawMeat).Add(new FoodCfg(5, 5, 7));
        GetListProperties(CydaFen.ObjID.CookedMeat).Add(new FoodCfg(30, 5, 20));
        GetListProperties(CydaFen.ObjID.CarrotSoup).Add(new FoodCfg(25, 5, 20));
        GetListProperties(CydaFen.ObjID.BerryTea).Add(new FoodCfg(5, 30, 0));
        GetListProperties(CydaFen.ObjID.WaterBottle).Add(new FoodCfg(0, 50, 0));
        GetListProperties(CydaFen.ObjID.Pill).Add(new FoodCfg(0, 0, 40));
        GetListProperties(CydaFen.ObjID.FirstAidKit).Add(new FoodCfg(0, 0, 100));
        GetListProperties(CydaFen.ObjID.Seeds).Add(new FoodCfg(5, 0, 0));
        GetListProperties(CydaFen.ObjID.Carrot).Add(new FoodCfg(25, 5, 15));
    }

    /// <summary>
    /// Every entry passes 20 as the int. The bool is true for materials, parts and consumables, and
    /// false for tools, weapons, clothing and the backpack, which are exactly the items that get a
    /// DurationCfg or a BackpackCfg.
    /// </summary>
    private static void InitNewConfigSystem_InventoryInfo()
    {
        GetListProperties(CydaFen.ObjID.LimeStone).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.PineLog).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.PinePlank).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.IronBar).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.SteelBar).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.StoneBrick).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.PlantFiber).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.PieceOfCloth).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.ThickFabric).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.IronOre).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.EmptyBottle).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.AnimalHide).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Leather).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Rope).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.GasCanister).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.GasBottle).Add(new InventoryInfoCfg(true, 20));

        GetListProperties(CydaFen.ObjID.WeaponParts).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.IronPlate).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Nails).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.SteelBar).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.SteelPlate).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.AluminiumBar).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.AluminiumPlate).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.ChopperGasTank).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.EnginePart).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.ChopperWheel).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.SurvivorGiftBox).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Bolts).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.BallBearing).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.ScrapMetal).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Wiring).Add(new InventoryInfoCfg(true, 20));

        GetListProperties(CydaFen.ObjID.IDCard).Add(new InventoryInfoCfg(true, 20));

        GetListProperties(CydaFen.ObjID.SmallFusionCore).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.MediumFusionCore).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.BigFusionCore).Add(new InventoryInfoCfg(true, 20));

        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.IronSpear).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Glock).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.M4A1).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.AK47).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.DadHat).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Pants).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new InventoryInfoCfg(false, 20));
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new InventoryInfoCfg(false, 20));

        GetListProperties(CydaFen.ObjID.Berry).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.RawMeat).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.CookedMeat).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.CarrotSoup).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.BerryTea).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.WaterBottle).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Pill).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.FirstAidKit).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Seeds).Add(new InventoryInfoCfg(true, 20));
        GetListProperties(CydaFen.ObjID.Carrot).Add(new InventoryInfoCfg(true, 20));
    }

    /// <summary>
    /// Each BluePrintCfg names a category and two ints. The category is written by hand and is
    /// separate from GetBluePrintType, which derives a category from the numeric ObjID range.
    /// Chopper and GunSmithBench get no blueprint; only their workshops do, and FinalizeCfg links
    /// each workshop to its finished object.
    /// </summary>
    private static void InitNewConfigSystem_BluePrintInfo()
    {
        GetListProperties(CydaFen.ObjID.CampFire).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 0));

        // The first int rises within each tier chain: StoneHatchet 1 to IronHatchet 14, and the
        // three walls 2, 10, 20. The four turrets go 10, 20, 35, 50.
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 1, 0));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 14, 1));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 1, 0));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 14, 1));
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 1, 0));
        GetListProperties(CydaFen.ObjID.IronSpear).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 14, 1));
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 14, 1));
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 18, 1));
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 22, 1));
        GetListProperties(CydaFen.ObjID.Glock).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 40, 1));
        // The second int is 0 only for CampFire and the three stone tools. It is 2 for the two
        // HoldRifle weapons, Reinforced_BB_T_Shirt, StoneCutter, WarfareTurret, GardenBed and
        // WorkBench, and 1 everywhere else.
        GetListProperties(CydaFen.ObjID.M4A1).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 46, 2));
        GetListProperties(CydaFen.ObjID.AK47).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 48, 2));

        GetListProperties(CydaFen.ObjID.DadHat).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 10, 1));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 10, 1));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 16, 1));
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 22, 2));
        GetListProperties(CydaFen.ObjID.Pants).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 10, 1));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 16, 1));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 22, 1));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 10, 1));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 22, 1));
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Item, 2, 1));

        GetListProperties(CydaFen.ObjID.WoodFence).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 1));
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 10, 1));
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 20, 1));

        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 1));
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 6, 1));
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 40, 1));
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 1));
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 14, 2));

        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 10, 1));
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 20, 1));
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 35, 1));
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 50, 2));

        GetListProperties(CydaFen.ObjID.Well).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 1));
        GetListProperties(CydaFen.ObjID.GardenBed).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 2, 2));
        GetListProperties(CydaFen.ObjID.TanningRack).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 14, 1));
        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 6, 1));
        GetListProperties(CydaFen.ObjID.SewingTable).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 18, 1));
        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 16, 1));
        GetListProperties(CydaFen.ObjID.WorkBench).Add(new BluePrintCfg(
            CydaFen.BluePrintCategory.Structure, 28, 2));
    }

    /// <summary>
    /// Each DetailInfoCfg holds a display name, a description, an optional ingredient list and an
    /// int. Raw materials and consumables pass null and -1. Every craftable passes a ResourcePack
    /// list and usually 2, the exceptions being SmallWareHouse with 20, GardenBed with 4 and
    /// GunSmithBenchWorkShop with 1.
    /// </summary>
    private static void InitNewConfigSystem_DetailInfo()
    {
        // The display names can differ from the IDs; for example SmallWareHouse is shown as "Small
        // trunk" and ConcreteWall as "Stone wall".
        GetListProperties(CydaFen.ObjID.SurvivorGiftBox).Add(new DetailInfoCfg("Survivor gift box",
            "Having hard time ? This gift will get you back on your feet",
            null, -1));
        GetListProperties(CydaFen.ObjID.Berry).Add(
            new DetailInfoCfg("Berry", "Suspicious berry. Quickly restores strength and stills hunger and thirst",
                null, -1));
        GetListProperties(CydaFen.ObjID.RawMeat).Add(new DetailInfoCfg("Raw Meat",
            "Already not bad, but will be better and healthier when cooked",
            null, -1));
        GetListProperties(CydaFen.ObjID.CookedMeat).Add(new DetailInfoCfg("Cooked Meat",
            "Medium Rare. Greatest achievement of mankind",
            null, -1));
        GetListProperties(CydaFen.ObjID.CarrotSoup)
            .Add(new DetailInfoCfg("Carrot Soup", "Delicious and gluten-free", null, -1));
        GetListProperties(CydaFen.ObjID.BerryTea)
            .Add(new DetailInfoCfg("Berry Tea", "With the taste of hand-picked wild berries", null, -1));
        GetListProperties(CydaFen.ObjID.WaterBottle)
            .Add(new DetailInfoCfg("Water Bottle", "A full bottle of water is the best at dealing with thirst", null,
                -1));
        GetListProperties(CydaFen.ObjID.Seeds)
            .Add(new DetailInfoCfg("Seeds", "Plant in a garden bed to get harvest", null, -1));
        GetListProperties(CydaFen.ObjID.Carrot).Add(new DetailInfoCfg(
            "Carrot", "Grown in Garden Beds with love. Healthy and tasty", null, -1));
        GetListProperties(CydaFen.ObjID.Pill)
            .Add(new DetailInfoCfg("Pill", "Can drastically restore health and ease one's life", null, -1));
        GetListProperties(CydaFen.ObjID.FirstAidKit)
            .Add(new DetailInfoCfg("First Aid Kit", "When you need urgent medical help", null, -1));
        GetListProperties(CydaFen.ObjID.PineLog).Add(new DetailInfoCfg("Pine Log",
            "Can be cut into Planks or used as Fuel",
            null, -1));
        GetListProperties(CydaFen.ObjID.LimeStone).Add(new DetailInfoCfg("Limestone",
            "Can be hewn into a Stone Block",
            null, -1));
        GetListProperties(CydaFen.ObjID.IronOre).Add(new DetailInfoCfg("Iron Ore",
            "Can be smelted into an Iron Bar",
            null, -1));
        GetListProperties(CydaFen.ObjID.PlantFiber).Add(new DetailInfoCfg("Plant Fiber",
            "Raw textile fiber. Can be weaved into a Piece of Cloth or a Rope",
            null, -1));
        GetListProperties(CydaFen.ObjID.PinePlank).Add(new DetailInfoCfg("Pine Plank",
            "Refined Pine Log for crafting many things and upgrading the house. Can be used as fuel",
            null, -1));
        GetListProperties(CydaFen.ObjID.IronBar)
            .Add(new DetailInfoCfg("Iron Bar", "Refined Iron Ore using Melting Furnace",
                null, -1));
        GetListProperties(CydaFen.ObjID.StoneBrick).Add(new DetailInfoCfg("Stone Brick",
            "Refined Limestone for the strongest walls",
            null, -1));
        GetListProperties(CydaFen.ObjID.AnimalHide).Add(new DetailInfoCfg("Animal Hide",
            "Gathered from hunting and ready for tanning",
            null, -1));
        GetListProperties(CydaFen.ObjID.Leather).Add(new DetailInfoCfg("Leather",
            "Durable material created by tanning Animal Rawhide using a Tanning Rack",
            null, -1));
        GetListProperties(CydaFen.ObjID.Rope).Add(new DetailInfoCfg("Rope",
            "Rope of questionable quality. Can be made with Tanning Rack",
            null, -1));
        GetListProperties(CydaFen.ObjID.PieceOfCloth).Add(new DetailInfoCfg("Piece of Cloth",
            "A small piece of cloth. Can be sewn together with another clothing item",
            null, -1));
        GetListProperties(CydaFen.ObjID.GasCanister).Add(new DetailInfoCfg("Gas Canister",
            "Fuel for vehicles.",
            null, -1));
        GetListProperties(CydaFen.ObjID.GasBottle).Add(new DetailInfoCfg("Gas Bottle",
            "You can fill a Chopper or another vehicle.",
            null, -1));
        GetListProperties(CydaFen.ObjID.ThickFabric).Add(new DetailInfoCfg("Thick Fabric",
            "Sewn together Pieces of Cloth with Sewing Table. Bite-proof.",
            null, -1));
        GetListProperties(CydaFen.ObjID.WeaponParts).Add(new DetailInfoCfg("Weapon Parts",
            "Parts for assembling weapons, made with Recycler.",
            null, -1));
        GetListProperties(CydaFen.ObjID.SteelBar).Add(new DetailInfoCfg("Steel Bar",
            "Made of metal alloy using Melting Furnace.",
            null, -1));
        GetListProperties(CydaFen.ObjID.IronPlate).Add(new DetailInfoCfg("Iron Plate",
            "Used for building and creating devices.",
            null, -1));
        GetListProperties(CydaFen.ObjID.Nails).Add(new DetailInfoCfg("Nails",
            "A pile of Nails made with Iron Plate on the Workbench.",
            null, -1));
        GetListProperties(CydaFen.ObjID.SteelPlate).Add(new DetailInfoCfg("Steel Plate",
            "Used for building and creating devices.",
            null, -1));
        GetListProperties(CydaFen.ObjID.AluminiumBar).Add(new DetailInfoCfg("Aluminium Bar",
            "Refined Aluminium wire or Bauxite using Melting Furnace. Used for making Aluminium Plates.",
            null, -1));
        GetListProperties(CydaFen.ObjID.AluminiumPlate).Add(new DetailInfoCfg("Aluminium Plate",
            "Used for making complex technical devices.",
            null, -1));
        GetListProperties(CydaFen.ObjID.ChopperGasTank).Add(new DetailInfoCfg("Chopper Gas Tank",
            "A small fuel tank required for assembling a motorcycle.",
            null, -1));
        GetListProperties(CydaFen.ObjID.ChopperWheel).Add(new DetailInfoCfg("Chopper Wheel",
            "One wheel for a bike. Collect two if you wanna ride.",
            null, -1));
        GetListProperties(CydaFen.ObjID.EnginePart).Add(new DetailInfoCfg("Chopper Engine",
            "Essential part for your bike.",
            null, -1));
        GetListProperties(CydaFen.ObjID.BallBearing).Add(new DetailInfoCfg("Ball Bearing",
            "Mechanical parts used as machine elements.",
            null, -1));
        GetListProperties(CydaFen.ObjID.Bolts).Add(new DetailInfoCfg("Bolts",
            "Used for fastening things together.",
            null, -1));
        GetListProperties(CydaFen.ObjID.ScrapMetal).Add(new DetailInfoCfg("Scrap Metal",
            "Pieces of rusted metal. Can be smelted into an Iron Bar.",
            null, -1));
        GetListProperties(CydaFen.ObjID.Wiring).Add(new DetailInfoCfg("Wiring",
            "Required for crafting lots of technical devices",
            null, -1));
        GetListProperties(CydaFen.ObjID.IDCard).Add(new DetailInfoCfg("ID Card",
            "Required for open elite crate",
            null, -1));
        GetListProperties(CydaFen.ObjID.SmallFusionCore).Add(new DetailInfoCfg("Small Fusion Core",
            "Modern energy container for advance machine",
            null, -1));
        GetListProperties(CydaFen.ObjID.MediumFusionCore).Add(new DetailInfoCfg("Medium Fusion Core",
            "Modern energy container for advance machine",
            null, -1));
        GetListProperties(CydaFen.ObjID.BigFusionCore).Add(new DetailInfoCfg("Big Fusion Core",
            "Modern energy container for advance machine",
            null, -1));
        GetListProperties(CydaFen.ObjID.EmptyBottle).Add(new DetailInfoCfg("Empty Bottle",
            "Used to contain water or gas.", null, -1));
        // The Chopper lists its parts here even though it has no blueprint. The list includes four
        // BasicBackpack and two ChopperWheel, and InitNewConfigSystem_FinalizeCfg points
        // ChopperWorkShop at this ID.
        GetListProperties(CydaFen.ObjID.Chopper).Add(new DetailInfoCfg("Chopper", string.Empty,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ChopperGasTank, 1),
                new ResourcePack(CydaFen.ObjID.BasicBackpack, 4),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 30),
                new ResourcePack(CydaFen.ObjID.IronBar, 20),
                new ResourcePack(CydaFen.ObjID.ChopperWheel, 2),
                new ResourcePack(CydaFen.ObjID.EnginePart, 1),
                new ResourcePack(CydaFen.ObjID.Bolts, 30),
                new ResourcePack(CydaFen.ObjID.BallBearing, 10),
                new ResourcePack(CydaFen.ObjID.ThickFabric, 10),
                new ResourcePack(CydaFen.ObjID.Wiring, 10),
            }, 2));
        // GunSmithBench, like the Chopper, has an ingredient list but no BluePrintCfg. It is
        // reached through GunSmithBenchWorkShop.
        GetListProperties(CydaFen.ObjID.GunSmithBench).Add(new DetailInfoCfg("GunSmith Bench",
            "Set of tools for crafting and assembling weapon modifications.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 30),
                new ResourcePack(CydaFen.ObjID.Bolts, 25),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 12),
                new ResourcePack(CydaFen.ObjID.PinePlank, 30),
            }, 2));
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new DetailInfoCfg("Stone Hatchet",
            "Used to harvest wood from tree",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 3),
                new ResourcePack(CydaFen.ObjID.LimeStone, 3),
            }, 2
        ));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new DetailInfoCfg("Iron Hatchet",
            "An upgrade version of regular hatchet. Durable and strong.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 5),
                new ResourcePack(CydaFen.ObjID.PinePlank, 3),
                new ResourcePack(CydaFen.ObjID.Nails, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new DetailInfoCfg("Stone Pickaxe",
            "Used to harvest lime stone from lime stone mine",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 3),
                new ResourcePack(CydaFen.ObjID.LimeStone, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new DetailInfoCfg("Iron Pickaxe",
            "Upgraded version of regular pickaxe.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 5),
                new ResourcePack(CydaFen.ObjID.PinePlank, 3),
                new ResourcePack(CydaFen.ObjID.Nails, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new DetailInfoCfg("Stone Spear",
            "Basic weapon to fight zombie",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 1),
                new ResourcePack(CydaFen.ObjID.PineLog, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.IronSpear).Add(new DetailInfoCfg("Iron Spear",
            "Upgrade version of regular spear with more damge and durable.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 5),
                new ResourcePack(CydaFen.ObjID.PinePlank, 3),
                new ResourcePack(CydaFen.ObjID.Nails, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new DetailInfoCfg("Wooden Bat",
            "Short range but handy in some situation.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 30),
            }, 2));
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new DetailInfoCfg("Metal Bat",
            "Heavy but durable. Used for fitness.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 15),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new DetailInfoCfg("Crowbar",
            "Massive metal bar used for breaking locks and heads.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronBar, 7),
                new ResourcePack(CydaFen.ObjID.Leather, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.Glock).Add(new DetailInfoCfg("Glock",
            "An Austrian gun without a safety and trigger pull, but with fast speed",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.SteelBar, 20),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 15),
                new ResourcePack(CydaFen.ObjID.Bolts, 15),
                new ResourcePack(CydaFen.ObjID.AluminiumBar, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.M4A1).Add(new DetailInfoCfg("M4A1",
            "Assault rifle with light recoil and high-velocity.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.SteelBar, 30),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 20),
                new ResourcePack(CydaFen.ObjID.Bolts, 17),
                new ResourcePack(CydaFen.ObjID.AluminiumBar, 7),
            }, 2));
        GetListProperties(CydaFen.ObjID.AK47).Add(new DetailInfoCfg("AK47",
            "A simple Soviet rifle and a reliable comrade in any battle",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.SteelBar, 35),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 21),
                new ResourcePack(CydaFen.ObjID.Bolts, 20),
                new ResourcePack(CydaFen.ObjID.AluminiumBar, 8),
            }, 2));
        GetListProperties(CydaFen.ObjID.CampFire).Add(new DetailInfoCfg("Camp Fire",
            "Allow you to cook food and water",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 5),
                new ResourcePack(CydaFen.ObjID.LimeStone, 5),
                new ResourcePack(CydaFen.ObjID.PlantFiber, 1),
            }, 2));
        GetListProperties(CydaFen.ObjID.WoodFence).Add(new DetailInfoCfg("Wooden Fence",
            "Basic protection against zombie",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.ScrapMetalWall).Add(new DetailInfoCfg("Scrap metal wall",
            "Advance protection against zombie",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 10),
                new ResourcePack(CydaFen.ObjID.IronBar, 20),
            }, 2));
        GetListProperties(CydaFen.ObjID.ConcreteWall).Add(new DetailInfoCfg("Stone wall",
            "Modern protection against zombie",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 10),
                new ResourcePack(CydaFen.ObjID.StoneBrick, 20),
            }, 2));
        GetListProperties(CydaFen.ObjID.SmallWareHouse).Add(new DetailInfoCfg("Small trunk",
            "Don't wasted your gear. Put in here",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 3),
                new ResourcePack(CydaFen.ObjID.PlantFiber, 5),
            }, 20));
        GetListProperties(CydaFen.ObjID.MeltingFurnace).Add(new DetailInfoCfg("Melting Furnace",
            "Fire turns Ore and Scrap into neat Metal Bars.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 10),
                new ResourcePack(CydaFen.ObjID.IronOre, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.RefinedMeltingFurnace).Add(new DetailInfoCfg("Refined Melting Furnace",
            "Used for getting metal compounds.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.StoneBrick, 20),
                new ResourcePack(CydaFen.ObjID.IronBar, 20),
                new ResourcePack(CydaFen.ObjID.IronPlate, 20),
                new ResourcePack(CydaFen.ObjID.PinePlank, 20),
            }, 2));
        GetListProperties(CydaFen.ObjID.WoodWorkingBench).Add(new DetailInfoCfg("Woodworking Bench",
            "Used for cutting wood into planks.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 10),
                new ResourcePack(CydaFen.ObjID.IronOre, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.SewingTable).Add(new DetailInfoCfg("Sewing table",
            "Used for working with all cloth types.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 20),
                new ResourcePack(CydaFen.ObjID.IronBar, 15),
            }, 2));
        GetListProperties(CydaFen.ObjID.WorkBench).Add(new DetailInfoCfg("Workbench",
            "Thanks to a set of necessary tools you get topnotch Nails.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 15),
                new ResourcePack(CydaFen.ObjID.IronBar, 10),
                new ResourcePack(CydaFen.ObjID.StoneBrick, 4),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 4),
            }, 2));
        GetListProperties(CydaFen.ObjID.StoneCutter).Add(new DetailInfoCfg("Stonecutter",
            "Allows cutting stone into even parts..",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 3),
                new ResourcePack(CydaFen.ObjID.IronOre, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.DadHat).Add(new DetailInfoCfg("Dad Hat",
            "Head wear used for sun or bite protection. Adds armor",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 2),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 1),
            }, 2));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new DetailInfoCfg("T Shirt",
            "Casual shirt with little protection. Adds armor.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 3),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new DetailInfoCfg("BB T Shirt",
            "Base ball T _shirt with decent amount of protection. Adds armor.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ThickFabric, 5),
                new ResourcePack(CydaFen.ObjID.Rope, 7),
                new ResourcePack(CydaFen.ObjID.Leather, 5),
            }, 2));
        // Reinforced_BB_T_Shirt and Reinforced_JeanPants each list their base garment, one
        // BB_T_Shirt or one JeanPants, among their inputs.
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new DetailInfoCfg("Reinforced BB T Shirt",
            "Shirt with extra protection from military armor",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.BB_T_Shirt, 1),
                new ResourcePack(CydaFen.ObjID.ThickFabric, 1),
                new ResourcePack(CydaFen.ObjID.IronPlate, 2),
                new ResourcePack(CydaFen.ObjID.Nails, 2),
                new ResourcePack(CydaFen.ObjID.Leather, 3),
            }, 2));
        GetListProperties(CydaFen.ObjID.Pants).Add(new DetailInfoCfg("Pants",
            "Comfy and pratical trousers. Adds armor.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 3),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 3),
                new ResourcePack(CydaFen.ObjID.Rope, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new DetailInfoCfg("Jean Pants",
            "Modern and fashion trousers. Adds armor.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ThickFabric, 5),
                new ResourcePack(CydaFen.ObjID.Rope, 7),
                new ResourcePack(CydaFen.ObjID.Leather, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new DetailInfoCfg("Reinforced jean pants",
            "Jean pants with extra armor from reinforcement.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.JeanPants, 1),
                new ResourcePack(CydaFen.ObjID.IronPlate, 2),
                new ResourcePack(CydaFen.ObjID.Nails, 2),
                new ResourcePack(CydaFen.ObjID.Leather, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new DetailInfoCfg("Sneakers",
            "Sports shoes with a flat heel. Increases moving speed.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 2),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 1),
                new ResourcePack(CydaFen.ObjID.Rope, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new DetailInfoCfg("Freerun sneakers",
            "Sports shoes for runner. Increases moving speed and armor.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ThickFabric, 1),
                new ResourcePack(CydaFen.ObjID.Rope, 7),
                new ResourcePack(CydaFen.ObjID.Leather, 8),
            }, 2));
        GetListProperties(CydaFen.ObjID.BasicBackpack).Add(new DetailInfoCfg("Basic Backpack",
            "Used for light hikes, allows carrying 5 addtional pieces.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.Rope, 2),
                new ResourcePack(CydaFen.ObjID.PlantFiber, 3),
            }, 2));
        // Turret costs grow with tier, and each tier above BasicTurret adds one fusion core of
        // rising size. AdvanceTurret takes SmallFusionCore, EliteTurret MediumFusionCore and
        // WarfareTurret BigFusionCore.
        GetListProperties(CydaFen.ObjID.BasicTurret).Add(new DetailInfoCfg("Basic Turret",
            "Tower cannon with the low attack speed and firepower",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 50),
                new ResourcePack(CydaFen.ObjID.IronBar, 30),
                new ResourcePack(CydaFen.ObjID.Bolts, 20),
                new ResourcePack(CydaFen.ObjID.Wiring, 10),
            }, 2));
        GetListProperties(CydaFen.ObjID.AdvanceTurret).Add(new DetailInfoCfg("Advance Turret",
            "The turret with improved firing speed.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 50),
                new ResourcePack(CydaFen.ObjID.IronBar, 30),
                new ResourcePack(CydaFen.ObjID.Bolts, 30),
                new ResourcePack(CydaFen.ObjID.Wiring, 20),
                new ResourcePack(CydaFen.ObjID.SmallFusionCore, 1),
            }, 2));
        GetListProperties(CydaFen.ObjID.EliteTurret).Add(new DetailInfoCfg("Elite Turret",
            "The turret with increased firing speed and firepower",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 75),
                new ResourcePack(CydaFen.ObjID.IronBar, 40),
                new ResourcePack(CydaFen.ObjID.Bolts, 35),
                new ResourcePack(CydaFen.ObjID.Wiring, 20),
                new ResourcePack(CydaFen.ObjID.MediumFusionCore, 1),
            }, 2));
        GetListProperties(CydaFen.ObjID.WarfareTurret).Add(new DetailInfoCfg("Warfare Turret",
            "The turret with maximum firing speed and powerful firepower",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 125),
                new ResourcePack(CydaFen.ObjID.IronBar, 65),
                new ResourcePack(CydaFen.ObjID.Bolts, 75),
                new ResourcePack(CydaFen.ObjID.Wiring, 45),
                new ResourcePack(CydaFen.ObjID.BigFusionCore, 1),
            }, 2));
        GetListProperties(CydaFen.ObjID.Well).Add(new DetailInfoCfg("Well",
            "A simple well that can fill up your bottles with water",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 10),
                new ResourcePack(CydaFen.ObjID.PieceOfCloth, 3),
                new ResourcePack(CydaFen.ObjID.IronOre, 2),
            }, 2));
        GetListProperties(CydaFen.ObjID.GardenBed).Add(new DetailInfoCfg("Garden Bed",
            "Used for growing food",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 5),
                new ResourcePack(CydaFen.ObjID.PlantFiber, 1),
            }, 4));
        GetListProperties(CydaFen.ObjID.TanningRack).Add(new DetailInfoCfg("Tanning Rack",
            "Used for making Leather and Rope.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 15),
                new ResourcePack(CydaFen.ObjID.IronBar, 5),
                new ResourcePack(CydaFen.ObjID.Rope, 15),
                new ResourcePack(CydaFen.ObjID.ScrapMetal, 5),
            }, 2));
        GetListProperties(CydaFen.ObjID.ChopperWorkShop).Add(new DetailInfoCfg("Chopper Workshop",
            "Allows you to build a Chopper to move faster on the map.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 10),
                new ResourcePack(CydaFen.ObjID.IronBar, 5),
                new ResourcePack(CydaFen.ObjID.Bolts, 5),
            }, 2));

        // The only craftable with 1 as its last argument.
        GetListProperties(CydaFen.ObjID.GunSmithBenchWorkShop).Add(new DetailInfoCfg("Gunsmith bench workshop",
            "A set of tools for making Weapon Parts.",
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PinePlank, 15),
                new ResourcePack(CydaFen.ObjID.IronBar, 20),
                new ResourcePack(CydaFen.ObjID.Bolts, 20),
            }, 1));
    }

    /// <summary>
    /// Returns the first entry in the ID's list that is a T, or null when no entry is. The is test
    /// also matches subclasses, so asking for a base type returns the earliest entry derived from
    /// it. Because the list comes from GetListProperties, a miss still inserts an empty list for
    /// the ID. When an ID holds two entries of type T, the later one is never returned.
    /// </summary>
    public static T Get<T>(CydaFen.ObjID objID) where T : class
    {
        var listConfig = GetListProperties(objID);
        foreach (var property in listConfig)
        {
            if (property is T)
            {
                // After the is check, as cannot yield null, since null values and non-T values
                // have already been rejected.
                return property as T;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches tools to the MineCfg tool types. Hatchets are Chopping with ActID.ChopTree, pickaxes
    /// are Mining with ActID.Mine, and ObjID.Hand is Pick with ActID.PickUp. Trees need Chopping,
    /// the two mines need Mining, and sticks, rocks and bushes need Pick, so Hand covers every
    /// small node. All tools pass 35 except Hand, which passes 100.
    /// </summary>
    private static void InitNewConfigSystem_ToolInfo()
    {
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new ToolCfg(
            CydaFen.ToolType.Chopping,
            35,
            CydaFen.ActID.ChopTree));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new ToolCfg(
            CydaFen.ToolType.Chopping,
            35,
            CydaFen.ActID.ChopTree));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new ToolCfg(
            CydaFen.ToolType.Mining,
            35,
            CydaFen.ActID.Mine));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new ToolCfg(
            CydaFen.ToolType.Mining,
            35,
            CydaFen.ActID.Mine));
        GetListProperties(CydaFen.ObjID.Hand).Add(new ToolCfg(
            CydaFen.ToolType.Pick,
            100,
            CydaFen.ActID.PickUp));
    }

    /// <summary>
    /// Each DurationCfg takes two ints. Stone tools and WoodBat start at 100, while the iron tools,
    /// MetalBat and the first HoldRifle weapon start at 200; Crowbar and the other HoldRifle weapon
    /// start at 150. Weapons pass 5 as the second int, except the HoldPistol weapon, which passes
    /// 10. Clothing passes 10 at a first value of 100 and 8 above it.
    /// </summary>
    private static void InitNewConfigSystem_DurationInfo()
    {
        GetListProperties(CydaFen.ObjID.StoneHatchet).Add(new DurationCfg(
            100,
            5));
        GetListProperties(CydaFen.ObjID.IronHatchet).Add(new DurationCfg(
            200,
            5));
        GetListProperties(CydaFen.ObjID.StonePickaxe).Add(new DurationCfg(
            100,
            5));
        GetListProperties(CydaFen.ObjID.IronPickaxe).Add(new DurationCfg(
            200,
            5));
        GetListProperties(CydaFen.ObjID.StoneSpear).Add(new DurationCfg(
            100,
            5));
        GetListProperties(CydaFen.ObjID.IronSpear).Add(new DurationCfg(
            200,
            5));
        GetListProperties(CydaFen.ObjID.WoodBat).Add(new DurationCfg(
            100,
            5));
        GetListProperties(CydaFen.ObjID.MetalBat).Add(new DurationCfg(
            200,
            5));
        GetListProperties(CydaFen.ObjID.Crowbar).Add(new DurationCfg(
            150,
            5));
        GetListProperties(CydaFen.ObjID.DadHat).Add(new DurationCfg(
            100,
            10));
        GetListProperties(CydaFen.ObjID.T_Shirt).Add(new DurationCfg(
            100,
            10));
        GetListProperties(CydaFen.ObjID.BB_T_Shirt).Add(new DurationCfg(
            120,
            8));
        GetListProperties(CydaFen.ObjID.Reinforced_BB_T_Shirt).Add(new DurationCfg(
            160,
            8));
        GetListProperties(CydaFen.ObjID.Pants).Add(new DurationCfg(
            100,
            10));
        GetListProperties(CydaFen.ObjID.JeanPants).Add(new DurationCfg(
            120,
            8));
        GetListProperties(CydaFen.ObjID.Reinforced_JeanPants).Add(new DurationCfg(
            160,
            8));
        GetListProperties(CydaFen.ObjID.Sneakers).Add(new DurationCfg(
            100,
            10));
        GetListProperties(CydaFen.ObjID.FreeRunSneakers).Add(new DurationCfg(
            120,
            8));
        GetListProperties(CydaFen.ObjID.Glock).Add(new DurationCfg(
            100,
            10));
        GetListProperties(CydaFen.ObjID.M4A1).Add(new DurationCfg(
            200,
            5));
        GetListProperties(CydaFen.ObjID.AK47).Add(new DurationCfg(
            150,
            5));
    }

    /// <summary>
    /// Each MineCfg names the required ToolType, the main drops, an optional second drop list and a
    /// float. Tree, LimeStoneMine and IronOreMine give 3 of their resource. WoodStick and Rock give
    /// 1 PineLog and 1 LimeStone, small sources of the same materials. Only the two bushes pass a
    /// Seeds list with 0.25; all the others pass null and 0.
    /// </summary>
    private static void InitNewConfigSystem_MineInfo()
    {
        // Each config is built once and added to a single ID, so no two IDs share a MineCfg
        // instance.
        var config = new MineCfg(
            CydaFen.ToolType.Chopping,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 3)
            },
            null, 0);
        GetListProperties(CydaFen.ObjID.Tree).Add(config);

        var config2 = new MineCfg(
            CydaFen.ToolType.Mining,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 3)
            },
            null, 0);
        GetListProperties(CydaFen.ObjID.LimeStoneMine).Add(config2);

        var config3 = new MineCfg(
            CydaFen.ToolType.Mining,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.IronOre, 3)
            },
            null, 0);
        GetListProperties(CydaFen.ObjID.IronOreMine).Add(config3);

        var config4 = new MineCfg(
            CydaFen.ToolType.Pick,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PineLog, 1)
            },
            null, 0);
        GetListProperties(CydaFen.ObjID.WoodStick).Add(config4);

        var config5 = new MineCfg(
            CydaFen.ToolType.Pick,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.LimeStone, 1)
            },
            null, 0);
        GetListProperties(CydaFen.ObjID.Rock).Add(config5);

        var config6 = new MineCfg(
            CydaFen.ToolType.Pick,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.Berry, 1)
            },
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.Seeds, 1)
            },
            0.25f);
        GetListProperties(CydaFen.ObjID.BerriesBush).Add(config6);

        var config7 = new MineCfg(
            CydaFen.ToolType.Pick,
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.PlantFiber, 1)
            },
            new List<ResourcePack>
            {
                new ResourcePack(CydaFen.ObjID.Seeds, 1)
            },
            0.25f);
        GetListProperties(CydaFen.ObjID.PlantFiberBush).Add(config7);
    }

    /// <summary>
    /// MainPlayer and Police get CharacterCfg entries with eight numeric arguments. They differ
    /// only in the first argument, 100 for MainPlayer and 150 for Police.
    /// </summary>
    private static void InitNewConfigSystem_CharacterCfgInfo()
    {
        GetListProperties(CydaFen.ObjID.MainPlayer).Add(new CharacterCfg(
            100,
            100,
            100,
            6,
            1,
            0,
            1,
            100
        ));
        GetListProperties(CydaFen.ObjID.Police).Add(new CharacterCfg(
            150,
            100,
            100,
            6,
            1,
            0,
            1,
            100
        ));
    }

    /// <summary>
    /// Classifies an ID by its numeric value alone. Values from 1001 through 2000 give Item, and
    /// anything else, including 1000, 2001, 0 or a negative value, gives Structure. For example, an
    /// ID with value 1500 is an Item and one with value 2500 is a Structure. It does not consult
    /// the BluePrintCfg table, so its answer can differ from the category stored there.
    /// </summary>
    internal static CydaFen.BluePrintCategory GetBluePrintType(CydaFen.ObjID coreResourceID)
    {
        var target = (int) coreResourceID;

        // The lower bound is exclusive and the upper bound inclusive, so 1000 falls on the
        // Structure side and 2000 on the Item side.
        if (target > 1000 && target <= 2000)
        {
            return CydaFen.BluePrintCategory.Item;
        }
        else
        {
            return CydaFen.BluePrintCategory.Structure;
        }
    }

    /// <summary>
    /// Prices a count step by step: 0 or less costs 0, and the counts 1, 2 and 3 cost 5, 10 and 15.
    /// Any count of 4 or more costs 35, a jump of 20 after steps of 5.
    /// </summary>
    public static int GetKeepItemPrice(int keepItemCount)
    {
        if (keepItemCount <= 0)
        {
            return 0;
        }
        else if (keepItemCount == 1)
        {
            return 5;
        }
        else if (keepItemCount == 2)
        {
            return 10;
        }
        else if (keepItemCount == 3)
        {
            return 15;
        }
        {
            // This bare block is reached only when all four tests fail, which means a count above
            // 3.
            return 35;
        }
    }

    /// <summary>
    /// Builds a new dictionary from every ID whose list holds a T, keyed by ID and holding the
    /// first matching entry. The break keeps one value per ID and so also prevents Add from
    /// throwing on a second T in the same list. IDs that exist only as empty lists, such as those
    /// created by earlier lookups, add nothing. The result is a snapshot that later Add calls do
    /// not update.
    /// </summary>
    public static Dictionary<CydaFen.ObjID, T> GetListConfig<T>() where T : class
    {
        Dictionary<CydaFen.ObjID, T> dicResult = new Dictionary<CydaFen.ObjID, T>();
        
        foreach (var pair in dicConfigNew)
        {
            foreach (var v in pair.Value)
            {
                if (v is T)
                {
                    dicResult.Add(pair.Key, v as T);
                    break;
                }
            }
        }

        return dicResult;
    }

    public static float GetRotationDegree(CydaFen.Orientation orientation)
    {
        // Uses the indexer rather than TryGetValue, so an orientation outside the four stored keys
        // throws KeyNotFoundException. For example, Left returns 180 and Up returns -90.
        return dicOrientationRotationInfo[orientation];
    }
}
