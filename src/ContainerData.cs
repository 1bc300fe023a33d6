/// <summary>
/// One row of Container: Key is Total, PerformLoot, Requirement or an item's ObjID name; each
/// other column is a container ObjID.
/// </summary>
[System.Serializable]
public class ContainerData
{
    public string Key { get; set; }
    public string SupplyCrate { get; set; }
    public string MilitaryCrate { get; set; }
    public string EliteCrate { get; set; }
    public string Walker { get; set; }
    public string Skinner { get; set; }
    public string Boomer { get; set; }
    public string Creeper { get; set; }
    public string Witcher { get; set; }
    public string Deer { get; set; }
}
