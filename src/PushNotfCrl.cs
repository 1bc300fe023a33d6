/*
 * Schedules and cancels one delayed OneSignal push for the player's arrival on the map. The
 * notification ID OneSignal returns is stored in the player's save under a fixed key. A later call
 * can drop that ID locally and, if asked, delete the notification through the OneSignal REST
 * endpoint. Init sets up the SDK once per instance.
 */
using OneSignalPush.MiniJSON;
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class PushNotfCrl : AutoGenManagers<PushNotfCrl>
{
    const string zc2_onesignal_appID = "YOUR_ONESIGNAL_APP_ID";
    private string arriveMapPushKey = "playerArriveToMap";

    private bool inited;

    public void Init()
    {
        // The flag makes repeat calls do nothing.
        if (inited)
            return;
        inited = true;
        OneSignal.StartInit(zc2_onesignal_appID)
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    public bool IsInited()
    {
        // Readiness comes from whether OneSignal holds a user ID, not from the inited flag.
        string userId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
        return userId != string.Empty;
    }

    private void CancelPush(string pushID)
    {
        WebRequest req = WebRequest.Create("https://onesignal.com/api/v1/notifications/" + pushID + "?app_id=" + zc2_onesignal_appID );
        req.Method = "DELETE";
        // GetResponse blocks the caller and throws a WebException on an error status.
        using ( WebResponse delResp = req.GetResponse ( ) )
        {
            delResp.Close ( );
        }
    }

    public void CancelArriveToMapPush(bool removeFromServ)
    {
        Dictionary<string, string> mapNotfIDs = PlayerSave.Ins.GetPushNotfID();

        string ariveMapNotfID = string.Empty;
        if (mapNotfIDs.TryGetValue(arriveMapPushKey, out ariveMapNotfID))
        {
            // The key is removed and saved before the server call, so the local record is gone
            // even if the delete throws.
            mapNotfIDs.Remove(arriveMapPushKey);
            PlayerSave.Ins.ScheduleSave();
            if (removeFromServ)
                CancelPush(ariveMapNotfID);
        }
    }

    public void CreateArriveToMap(string msg, int intervalSec)
    {
        // Clearing the key first lets the Add in the success callback succeed; the old
        // notification is forgotten locally but stays on the server.
        CancelArriveToMapPush(false);

        string playerId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;

        var notification = new Dictionary<string, object>();
        notification["contents"] = new Dictionary<string, string>() { { "en", msg } };

        notification["include_player_ids"] = new List<string> { playerId };
        // Send time in UTC, intervalSec from now; 3600 means one hour ahead.
        notification["send_after"] = (DateTime.Now.ToUniversalTime()).AddSeconds(intervalSec).ToString("U");

        OneSignal.PostNotification(notification, responseSuccess =>
        {
            string notfID = responseSuccess["id"] as string;
            Dictionary<string, string> mapNotfIDs = PlayerSave.Ins.GetPushNotfID();
            mapNotfIDs.Add(arriveMapPushKey, notfID);
            PlayerSave.Ins.ScheduleSave();
        }, (responseFailure) =>
        {
            MDebug.Ins.Log("Notification failed : " + Json.Serialize(responseFailure));
        }
        );
    }

    // Gets called when the player opens the notification.
    void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

    }
}
