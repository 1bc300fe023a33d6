// Stand-in for LeanTweenType (LeanTween tweening plug-in): the easing curves the game names.
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInCubic,
    easeOutCubic,
    easeOutExpo,
    easeOutElastic,
    easeShake,
}
