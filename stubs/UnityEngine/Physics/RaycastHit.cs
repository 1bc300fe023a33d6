// Stand-in for UnityEngine.RaycastHit (Unity engine): what a Physics query hit.
namespace UnityEngine
{
    /// <summary>
    /// transform gives the collider's own transform, unlike Unity, which prefers an attached
    /// Rigidbody's.
    /// </summary>
    public struct RaycastHit
    {
        Collider hitCollider;
        Vector3 hitPoint;
        Vector3 hitNormal;
        float hitDistance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
        }

        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
        public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
        public float distance { get { return hitDistance; } set { hitDistance = value; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }
}
