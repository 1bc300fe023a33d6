/*
 * Initialises OneSignal with appID and wires three buttons. One shows this device's subscription
 * user id. One posts a test notification to that id, scheduled ten seconds ahead, and stores the
 * returned id in notifID. One sends a DELETE request to the notifications REST endpoint for that
 * stored id. notifID links posting and cancelling: cancel uses whatever the last successful post
 * stored, and it is empty before any post.
 */
using Newtonsoft.Json;
using OneSignalPush.MiniJSON;
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.UI;

public class TestOneSignalAPI : MonoBehaviour {

    public Button btnGetID;
    public Button btnPush;
    public Button btnCancel;
    public Text log;

    private string appID = "YOUR_ONESIGNAL_APP_ID";
    string notifID = string.Empty;

    void Start () {
		OneSignal.StartInit(appID)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
        // Notifications that arrive while the app is in focus are shown as system notifications.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        btnGetID.onClick.AddListener(delegate {
            log.text = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
            
        });
        btnPush.onClick.AddListener(delegate {
            var playerId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
            var jData = new Dictionary<string, object>();
            jData["contents"] = new Dictionary<string, string> { { "en", "Test Message" } };
            jData["include_player_ids"] = new List<string> { playerId };
            // The send time is now plus ten seconds in UTC, written with the "U" full date-time
            // pattern.
            jData["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(10).ToString("U");

            OneSignal.PostNotification(jData,
            (Dictionary<string, object> responseSuccess) => {
                // The as cast leaves notifID null if the response id is not a string.
                notifID = responseSuccess["id"] as string;
                log.text = "Notification posted successful! : " + notifID;
            },
            (Dictionary<string, object> responseFailure) => {
                log.text = "Notification failed " + Json.Serialize(responseFailure);
            }
            );
        });
        btnCancel.onClick.AddListener(delegate {
            
            var request = WebRequest.Create("https://onesignal.com/api/v1/notifications/" + notifID + "?app_id=" + appID);
            request.Method = "DELETE";
            // GetResponse runs synchronously inside the click handler, so the frame waits for the
            // reply, and an error status surfaces as a WebException.
            var response = request.GetResponse();
            log.text = "response : " + response.ToString();
            response.Close();
        });
    }

    private void HandleNotificationOpened(OSNotificationOpenedResult result) {
    }
}
