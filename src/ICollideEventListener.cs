using UnityEngine;

/// <summary>
/// Receives the trigger enter/exit of a child collider through its ColliderTriggerDispatcher
/// (dispatcher: the transform of the collider that was touched).
/// </summary>
public interface ICollideEventListener
{
    void OnCollideEnter(Collider other, Transform dispatcher);
    void OnCollideExit(Collider other, Transform dispatcher);
}
