// Stand-in for UnityEngine.ParticleSystem (Unity engine): the game only checks whether an object has one (to skip its renderer); no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
