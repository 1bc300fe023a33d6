// Stand-in for UnityEngine.Screen (Unity engine): screen size (settable by the host) and sleep timeout, held as values.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
