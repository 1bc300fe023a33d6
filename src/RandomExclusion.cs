using UnityEngine;

/// <summary>
/// Keeps random placement off a rectangle of sizeX by sizeZ (world units, axis-aligned) centred on
/// this object.
/// </summary>
public class RandomExclusion : MonoBehaviour
{
    public float sizeX = 1f;
    public float sizeZ = 1f;

    /// <summary>
    /// The area as (min, max) on x and (min, max) on z.
    /// </summary>
    public void GetExcludeRange(out Vector2 rangeX, out Vector2 rangeZ)
    {
        Vector3 center = transform.position;
        float halfX = Mathf.Abs(sizeX) * 0.5f;
        float halfZ = Mathf.Abs(sizeZ) * 0.5f;
        rangeX = new Vector2(center.x - halfX, center.x + halfX);
        rangeZ = new Vector2(center.z - halfZ, center.z + halfZ);
    }
}
