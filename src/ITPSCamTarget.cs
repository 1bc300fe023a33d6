using UnityEngine;

/// <summary>
/// What the third-person camera follows: a position, the facing direction and the right side.
/// </summary>
public interface ITPSCamTarget
{
    Vector3 GetPosition();
    Vector3 GetOrientation();
    Vector3 GetRight();
}
