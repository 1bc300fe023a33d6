// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): the state (clip) a layer of an Animator plays.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        int nameHash;
        int pathHash;
        float stateLength;
        float stateTime;
        bool looping;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime, bool loop)
        {
            nameHash = Animator.StringToHash(stateName);
            pathHash = Animator.StringToHash("Base Layer." + stateName);
            stateLength = length;
            stateTime = normalizedTime;
            looping = loop;
        }

        public int shortNameHash { get { return nameHash; } }
        public int fullPathHash { get { return pathHash; } }
        public float length { get { return stateLength; } }
        /// <summary>Played time over the clip length (1 = one full play).</summary>
        public float normalizedTime { get { return stateTime; } }
        public bool loop { get { return looping; } }

        public bool IsName(string name)
        {
            if (nameHash == 0 && pathHash == 0)
                return false;
            int h = Animator.StringToHash(name);
            return h == nameHash || h == pathHash;
        }
    }
}
