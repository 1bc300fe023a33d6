/// <summary>
/// One row of MapSpawn: an object (ObjID name) and its count on each map (column = map ObjID).
/// </summary>
[System.Serializable]
public class MapSpawnData
{
    public string ObjID { get; set; }
    public string PlayerHome { get; set; }
    public string CountrySide { get; set; }
    public string Church { get; set; }
    public string CrashSite { get; set; }
}
