// Stand-in for UnityEngine.AnimationEvent (Unity engine): a message a clip sends at a time, with its argument.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        /// <summary>Seconds from the start of the clip.</summary>
        public float time;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }
}
