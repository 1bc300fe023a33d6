// Stand-in for UnityEngine.NetworkReachability (Unity engine): kind of network the device can reach.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
