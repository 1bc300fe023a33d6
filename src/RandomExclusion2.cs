using UnityEngine;

/// <summary>
/// Keeps random placement off the axis-aligned rectangle between two corner markers.
/// </summary>
public class RandomExclusion2 : MonoBehaviour
{
    public Transform corner1;
    public Transform corner2;

    /// <summary>
    /// The area as (min, max) on x and (min, max) on z.
    /// </summary>
    public void GetExcludeRange(out Vector2 rangeX, out Vector2 rangeZ)
    {
        Vector3 a = corner1.position;
        Vector3 b = corner2.position;
        rangeX = new Vector2(Mathf.Min(a.x, b.x), Mathf.Max(a.x, b.x));
        rangeZ = new Vector2(Mathf.Min(a.z, b.z), Mathf.Max(a.z, b.z));
    }
}
