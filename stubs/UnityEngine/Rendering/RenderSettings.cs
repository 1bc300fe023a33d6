// Stand-in for UnityEngine.RenderSettings (Unity engine): the scene's fog switch and density, held as values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static float fogDensity { get; set; } = 0.01f;
    }
}
