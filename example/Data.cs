// Host: the game's data assets (ScriptableObject tables), loaded from the JSON files src ships in Data/.
using System;
using System.IO;
using ZCFrame;

public static class Data
{
    /// <summary>
    /// These fields stay null until Register runs.
    /// </summary>
    public static ZC2_Language Language;
    public static PlayerExp PlayerExp;
    public static Container Container;
    public static MapIndicator MapIndicator;
    public static MapSpawn MapSpawn;
    public static ZombieWave ZombieWave;

    /// <summary>
    /// Reads Data/&lt;table&gt;.json under the program's base directory; for example,
    /// Read("MapSpawn") opens Data/MapSpawn.json, and a missing file throws from File.ReadAllText.
    /// </summary>
    public static string Read(string table)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", table + ".json"));
    }

    /// <summary>
    /// Loads the six tables in turn into the static fields, replacing earlier ones, and names each
    /// object after its table. A failing read stops the loop and leaves the later tables as they
    /// were.
    /// </summary>
    public static void Register()
    {
        Language = ZC2_Language.FromJson(Read("ZC2_Language"));
        Language.name = "ZC2_Language";
        PlayerExp = PlayerExp.FromJson(Read("PlayerExp"));
        PlayerExp.name = "PlayerExp";
        Container = Container.FromJson(Read("Container"));
        Container.name = "Container";
        MapIndicator = MapIndicator.FromJson(Read("MapIndicator"));
        MapIndicator.name = "MapIndicator";
        MapSpawn = MapSpawn.FromJson(Read("MapSpawn"));
        MapSpawn.name = "MapSpawn";
        ZombieWave = ZombieWave.FromJson(Read("ZombieWave"));
        ZombieWave.name = "ZombieWave";
    }
}
