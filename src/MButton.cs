/*
 * Wraps a Button so that each click fires the Input_ClickButton event through Evt when playSound
 * is set, then calls the action given to SetAction with its stored parameter.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MButton : MonoBehaviour
{
    public Button button;
    System.Action<object> action;
    object par;
    public bool playSound = true;
    // Use this for initialization
    void Start()
    {
        button.onClick.AddListener(
            delegate
            {
                if (playSound)
                    Evt.Ins.Fire(CydaFen.GameEvent.Input_ClickButton.ToString());

                if (action != null)
                {
                    action(par);
                }
            }
        );
    }

    /// <summary>
    /// 1 call onclick at MonoBehavior. Care full for infinity loop of 2 component
    /// </summary>
    public void AutoClick()
    {
        // Sound is switched off for this one invoke and then restored, so AutoClick runs the
        // action silently.
        bool saveClick = playSound;
        playSound = false;
        button.onClick.Invoke();
        playSound = saveClick;
    }

    public void SetAction(System.Action<object> action, object par = null)
    {
        this.par = par;
        this.action = action;
    }

}
