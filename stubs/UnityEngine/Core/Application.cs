// Stand-in for UnityEngine.Application (Unity engine): Quit asks the host loop to stop (EngineLoop.QuitRequested) and sends OnApplicationQuit.
namespace UnityEngine
{
    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }
    }
}
