/// <summary>
/// Holds the FWEvent enum, naming child-add and child-remove events.
/// </summary>
public class FWConst
{
    public enum FWEvent
    {
        OnChildAdd,
        OnChildRemove
    }
}
