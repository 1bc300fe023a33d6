/// <summary>
/// Pairs a value with a System.Type recorded alongside it, both passed in through the constructor.
/// </summary>
public class CfgNode
{
    public System.Type type;
    public object value;

    public CfgNode(System.Type type, object value)
    {
        this.type = type;
        this.value = value;
    }
}
