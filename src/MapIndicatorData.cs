/// <summary>
/// One row of MapIndicator: Key is a CydaFen.MapIndication name; each other column is a map ObjID.
/// </summary>
[System.Serializable]
public class MapIndicatorData
{
    public string Key { get; set; }
    public string PlayerHome { get; set; }
    public string CountrySide { get; set; }
    public string Church { get; set; }
    public string CrashSite { get; set; }
}
