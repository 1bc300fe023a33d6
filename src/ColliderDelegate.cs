using UnityEngine;


/// <summary>
/// used to transmit collider event
/// </summary>
public class ColliderDelegate : MonoBehaviour
{
    /// <summary>
    /// Points to the transform that owns this collider, so collisions can be forwarded to it.
    /// </summary>
    public Transform masterTF;
}
