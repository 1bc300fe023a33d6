// Stand-in for UnityEngine.AnimationClip (Unity engine): clips are art, so a clip is only its length
// and its events, handed over by the host (see Animator.AddClip); it plays once.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        /// <summary>Seconds (settable in the stand-in).</summary>
        public float length { get; set; }

        public AnimationEvent[] events
        {
            get { return clipEvents.ToArray(); }
            set { clipEvents = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null)
                clipEvents.Add(evt);
        }
    }
}
