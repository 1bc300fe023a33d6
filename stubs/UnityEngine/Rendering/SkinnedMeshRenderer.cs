// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine): the renderer of animated characters; holds its bone transforms and root bone (no skinning); its bounds come from Renderer.localBounds.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_Bones = new Transform[0];
        Transform m_RootBone;

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        public Transform rootBone
        {
            get { return m_RootBone; }
            set { m_RootBone = value; }
        }
    }
}
