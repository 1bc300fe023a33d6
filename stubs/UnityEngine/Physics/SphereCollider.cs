// Stand-in for UnityEngine.SphereCollider (Unity engine): treated as the box around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void GetLocalBox(out Vector3 c, out Vector3 s)
        {
            // A sphere stays round: its radius is scaled by the largest scale axis.
            Vector3 scale = transform.lossyScale;
            float m = System.Math.Max(System.Math.Abs(scale.x), System.Math.Max(System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
            float d = 2f * radius;
            c = center;
            s = new Vector3(
                scale.x != 0f ? d * m / System.Math.Abs(scale.x) : 0f,
                scale.y != 0f ? d * m / System.Math.Abs(scale.y) : 0f,
                scale.z != 0f ? d * m / System.Math.Abs(scale.z) : 0f);
        }
    }
}
