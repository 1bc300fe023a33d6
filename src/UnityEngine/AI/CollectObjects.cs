/*
 * Declares three collection scopes numbered All 0, Volume 1, Children 2.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All,
        Volume,
        Children,
    }
}
