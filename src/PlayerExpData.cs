/// <summary>
/// One row of the level sheet: row n-1 holds the total experience needed to reach level n.
/// </summary>
[System.Serializable]
public class PlayerExpData
{
    public int Level { get; set; }
    public int Totalexp { get; set; }
}
