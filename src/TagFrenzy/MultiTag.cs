// Stand-in for TagFrenzy.MultiTag (TagFrenzy multi-tag plug-in): a component holding several of the
// project's TagFrenzy.Tags on its GameObject, and the finder over the active objects carrying it. It lives
// in src beside Tags.cs because the stubs assembly cannot see the project's Tags enum.
using System.Collections.Generic;
using UnityEngine;

namespace TagFrenzy
{
    public class MultiTag : MonoBehaviour
    {
        /// <summary>The tags of this GameObject (the host adds them when it builds a scene).</summary>
        public List<Tags> tags = new List<Tags>();

        /// <summary>The active GameObjects whose MultiTag holds the tag. With a single tag, Or and And agree.</summary>
        public static List<GameObject> FindGameObjectsWithTags(Tags tag, TagMatch match = TagMatch.Or)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (MultiTag mt in Object.FindObjectsOfType<MultiTag>())
                if (mt.tags.Contains(tag) && !found.Contains(mt.gameObject))
                    found.Add(mt.gameObject);
            return found;
        }
    }
}
