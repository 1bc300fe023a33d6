// Stand-in for UnityEngine.MeshCollider (Unity engine): there is no mesh, so the collider is the box
// given by the stand-in-only fields center and size (local space, like a BoxCollider).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        /// <summary>Stand-in only: the local box the mesh would fill.</summary>
        public Vector3 center = Vector3.zero;
        /// <summary>Stand-in only: the local box the mesh would fill.</summary>
        public Vector3 size = Vector3.one;

        internal override void GetLocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }
}
