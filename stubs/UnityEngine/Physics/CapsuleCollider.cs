// Stand-in for UnityEngine.CapsuleCollider (Unity engine): treated as the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The capsule's axis: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        internal override void GetLocalBox(out Vector3 c, out Vector3 s)
        {
            float d = 2f * radius;
            float len = System.Math.Max(height, d);
            c = center;
            s = new Vector3(d, d, d);
            s[direction] = len;
        }
    }
}
