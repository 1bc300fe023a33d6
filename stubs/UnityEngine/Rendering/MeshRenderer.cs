// Stand-in for UnityEngine.MeshRenderer (Unity engine): the plain renderer of 3D objects (the host's placeholder meshes).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
