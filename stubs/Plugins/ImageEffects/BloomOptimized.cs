// Stand-in for BloomOptimized (Unity Standard Assets' image effects): the camera's bloom effect. Nothing is
// drawn; switching it on or off is written to the log ("bloom on", "bloom off"), as the only sign of it.
namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : UnityEngine.MonoBehaviour
    {
        void OnEnable()
        {
            UnityEngine.Debug.Log("bloom on");
        }

        void OnDisable()
        {
            // Only when switched off, not when the camera goes with its scene.
            if (!enabled)
                UnityEngine.Debug.Log("bloom off");
        }
    }
}
