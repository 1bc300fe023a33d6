/*
 * Spawns destroyedVersion at this object's position and rotation and returns it.
 */
using UnityEngine;

public class Destructible : MonoBehaviour {
   
    public GameObject destroyedVersion;

    public GameObject CreateDestroyVersion()
    {
        return Instantiate(destroyedVersion,transform.position,transform.rotation);
    }
}
