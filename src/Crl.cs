/*
 * Finds a singleton by looking under the first MasterCanvas-tagged object for a deep child named
 * after T, then takes its T component. If there is no such child, it searches under the object
 * tagged ControllerContainer.
 */
using UnityEngine;
using TagFrenzy;

/// <summary>
/// controller
/// </summary>
public class Crl<T> : MonoBehaviour
{
    static private T ins;
    static public T Ins
    {
        get
        {
            // Cast to Object so a component destroyed with its scene counts as missing too.
            if (ins as Object == null)
            {
                // Indexing [0] requires at least one object carrying the MasterCanvas tag.
                var canvasGO = MultiTag.FindGameObjectsWithTags(Tags.MasterCanvas, TagMatch.Or)[0];
                var path = typeof(T).Name;
                var targetTransform = Utils.FindDeepChild(canvasGO.transform, path);
                if (targetTransform != null)
                {
                    ins = targetTransform.GetComponent<T>();
                }
                else
                {

                    canvasGO = GameObject.FindGameObjectWithTag("ControllerContainer");
                    ins = Utils.FindDeepChild(canvasGO.transform, path).GetComponent<T>();
                }
            }
            return ins;
        }
    }
}
