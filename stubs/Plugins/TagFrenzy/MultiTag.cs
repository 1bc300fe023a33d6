// Stand-in for TagFrenzy.MultiTag (TagFrenzy multi-tag plug-in): a component holding several tags on its
// GameObject, and the finder over the active objects carrying it. The tags are the project's own
// TagFrenzy.Tags values, held as enums because this assembly cannot see the project's enum.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TagFrenzy
{
    public class MultiTag : MonoBehaviour
    {
        /// <summary>The tags of this GameObject (the host adds them when it builds a scene).</summary>
        public List<Enum> tags = new List<Enum>();

        /// <summary>The active GameObjects whose MultiTag holds the tag. With a single tag, Or and And agree.</summary>
        public static List<GameObject> FindGameObjectsWithTags(Enum tag, TagMatch match = TagMatch.Or)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (MultiTag mt in UnityEngine.Object.FindObjectsOfType<MultiTag>())
                if (mt.tags.Contains(tag) && !found.Contains(mt.gameObject))
                    found.Add(mt.gameObject);
            return found;
        }
    }
}
