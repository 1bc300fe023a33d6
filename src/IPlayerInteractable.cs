using UnityEngine;

/// <summary>
/// Something the player can interact with: its master object, the selection circle drawn under
/// it, and switching the interaction off.
/// </summary>
public interface IPlayerInteractable
{
    void DisableInteract();
    Transform GetMasterTransform();
    void GetSelectCircle(out Vector3 position, out float width);
}
