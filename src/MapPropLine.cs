using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of a location's info: a property name (wood, stone, loot...) and its mark, shown as
/// the first `mark` of the mark images lit and the rest dark.
/// </summary>
public class MapPropLine : MonoBehaviour
{
    public Text propName;

    /// <summary>
    /// The mark images in order; the map tables give marks of 0 to 3.
    /// </summary>
    public GameObject[] marks;

    /// <summary>
    /// A mark above the number of images lights them all; 0 or less lights none.
    /// </summary>
    public void SetMark(int mark)
    {
        if (marks == null)
        {
            return;
        }
        for (int i = 0; i < marks.Length; i++)
        {
            if (marks[i] != null)
            {
                marks[i].SetActive(i < mark);
            }
        }
    }
}
