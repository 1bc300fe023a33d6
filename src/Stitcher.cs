using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts a skinned piece of clothing on a character: the clothing's skinned meshes are bound to the
/// character's bones of the same names, so they follow the character's animation.
/// </summary>
public class Stitcher
{
    /// <summary>
    /// Re-binds, in place, every SkinnedMeshRenderer under the clothing (bones and root bone) to the
    /// first transform of the same name under the skeleton; a bone the skeleton lacks stays as it
    /// was. The clothing is then put under the skeleton's parent (the character), keeping its local
    /// pose, so it is shown, hidden and destroyed with the character. Returns the clothing.
    /// </summary>
    public GameObject Stitch(GameObject clothing, GameObject skeleton)
    {
        Dictionary<string, Transform> dicBone = new Dictionary<string, Transform>();
        CollectBones(skeleton.transform, dicBone);

        foreach (SkinnedMeshRenderer smr in clothing.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            Transform[] bones = smr.bones;
            Transform[] rebound = new Transform[bones.Length];
            for (int i = 0; i < bones.Length; i++)
            {
                rebound[i] = FindBone(dicBone, bones[i]);
            }
            smr.bones = rebound;
            smr.rootBone = FindBone(dicBone, smr.rootBone);
        }

        Transform character = skeleton.transform.parent;
        if (character == null)
        {
            character = skeleton.transform;
        }
        clothing.transform.SetParent(character, false);
        return clothing;
    }

    static void CollectBones(Transform tf, Dictionary<string, Transform> dicBone)
    {
        if (!dicBone.ContainsKey(tf.name))
        {
            dicBone.Add(tf.name, tf);
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            CollectBones(tf.GetChild(i), dicBone);
        }
    }

    static Transform FindBone(Dictionary<string, Transform> dicBone, Transform bone)
    {
        if (bone == null)
        {
            return null;
        }
        Transform found;
        if (dicBone.TryGetValue(bone.name, out found))
        {
            return found;
        }
        return bone;
    }
}
