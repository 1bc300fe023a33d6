// Host: the location scenes the game loads by ObjID from the world map (GlobalController.OnEnterMap loads
// Mapping.GetSceneNameOfObjID, the ObjID's name): every map of the config's MapCfg besides the home. Each is a
// land like the home (LandCrl with the map's ObjID, LandView, SpawnSettings, CombatCrl, markers) without the
// build tools, with its Boundary to leave for the world map.
using System.Collections.Generic;
using UnityEngine;
using CydaFen;

public static class MapScene
{
    /// <summary>The locations (Config's MapCfg entries and the map tables' columns) other than PlayerHome.</summary>
    public static readonly ObjID[] Maps = { ObjID.CountrySide, ObjID.Church, ObjID.CrashSite };

    public static void Register()
    {
        foreach (ObjID map in Maps)
        {
            ObjID id = map;
            UnityEngine.SceneManagement.SceneManager.Register(id.ToString(), () => Build(id));
        }
    }

    static void Build(ObjID mapID)
    {
        List<GameObject> roots = new List<GameObject>();
        PlayerHomeScene.BuildLand(mapID, roots);
        PlayerHomeScene.Activate(roots);
    }
}
