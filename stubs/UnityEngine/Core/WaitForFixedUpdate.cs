// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): a coroutine wait until after the next fixed step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate()
        {
        }
    }
}
