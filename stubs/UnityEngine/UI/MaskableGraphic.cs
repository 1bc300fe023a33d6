// Stand-in for UnityEngine.UI.MaskableGraphic (Unity engine): the Graphic base of Text and Image (no masking is simulated).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
