using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message shown over the game (the "Notice" object under the master canvas): the text is
/// set, the object shown, and hidden again after showDuration seconds. A new message restarts the
/// time.
/// </summary>
public class Notice : Crl<Notice>
{
    public Text txtNotice;
    public float showDuration = 2f;
    Coroutine routineHide;

    /// <summary>
    /// With translate (the default) the message is an English key and is shown in the player's
    /// language; callers pass false for text they have already translated or built.
    /// </summary>
    public void ShowNotice(string msg, bool translate = true)
    {
        if (translate && Language.Ins != null)
        {
            msg = Language.Ins.Get(msg);
        }
        if (txtNotice == null)
        {
            txtNotice = GetComponentInChildren<Text>(true);
        }
        if (txtNotice != null)
        {
            txtNotice.text = msg;
        }

        if (routineHide != null)
        {
            StopCoroutine(routineHide);
            routineHide = null;
        }
        gameObject.SetActive(true);
        // Under a hidden parent the toast cannot run its timer, so it is not left waiting to show.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            return;
        }
        routineHide = StartCoroutine(Utils.WaitFor(showDuration, () =>
        {
            routineHide = null;
            gameObject.SetActive(false);
        }));
    }
}
