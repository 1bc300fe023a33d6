/*
 * Subclasses UI Text; Awake only forwards to the base class.
 */
using UnityEngine.UI;


public class Touchable : Text {

    protected override void Awake()
    {
        base.Awake();
    }

}
