using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Startup gate: fetches server time before activating the bootstrap object. Without a connection,
/// or when the time request fails, it shows a retry-or-quit dialog.
/// </summary>
public class GetInternetTime : MonoBehaviour
{
    public static DateTime servDT;
    public DialogConfirm internetCon;
    public GameObject bootsStrap;
    private static UnityAction aah;

    private void Start()
    {
        // The dialog also shows when the time request fails, so its buttons are wired either way.
        internetCon.btnYes.button.onClick.AddListener(() =>
        {
            // Retry does nothing while still offline, so the dialog stays up.
            if (Utils.IsInternetReachable())
            {
                StartConnectSequence();
                internetCon.gameObject.SetActive(false);
            }
        });
        internetCon.btnNo.button.onClick.AddListener(() =>
        {
            Application.Quit();
        });
        if (!Utils.IsInternetReachable())
        {
            internetCon.gameObject.SetActive(true);
        }
        else
        {
            StartConnectSequence();
        }
    }

    private void StartConnectSequence()
    {
        StartCoroutine(EGetNissTime((DateTime dt) =>
        {
            // servDT is static and is read by GameUtil.GetNetworkTime, so the bootstrap runs only
            // once it is set.
            servDT = dt;
            bootsStrap.gameObject.SetActive(true);
        }));
    }

    private IEnumerator EGetNissTime(Action<DateTime> cb)
    {
        string url = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";

        using (var www = new WWW(url))
        {
            yield return www;

            DateTime dateTime = DateTime.MinValue;
            string html = www.text;
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            long micro;
            // A failed request or an unexpected reply shows the retry dialog instead of ending here.
            if (!long.TryParse(time, out micro))
            {
                internetCon.gameObject.SetActive(true);
                yield break;
            }
            var milliseconds = micro / 1000.0;
            dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
            cb(dateTime);
        }
    }
}
