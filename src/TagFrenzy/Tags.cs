/*
 * Lists tag names as an enum numbered alphabetically from Background at 0 to Zombie at 14.
 */
namespace TagFrenzy
{
    public enum Tags
    {
        Background,
        CanvasCamera,
        DialogLayer,
        Enemy,
        Entrance,
        Foreground,
        Friend,
        LandBuilder,
        MainAvatar,
        MarkPoint,
        MasterCanvas,
        Structure,
        TPSCamera,
        WorldMapObj,
        Zombie,
    }
}
