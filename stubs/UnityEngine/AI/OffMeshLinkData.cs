// Stand-in for UnityEngine.AI.OffMeshLinkData (Unity engine): the link an agent is crossing; the stand-in
// has no links, so agents never report one.
namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public Vector3 startPos;
        public Vector3 endPos;
    }
}
