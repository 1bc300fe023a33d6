// Stand-in for OneSignal (OneSignal push plug-in): registers this device with a generated player id at
// EndInit, and keeps the notifications PostNotification schedules (with their send_after) until they are
// due or deleted through the local replacement of the REST service (LocalServices). As the service keeps
// them while the game is closed, they are kept in a file beside the PlayerPrefs file (".onesignal.json"),
// which each start's StartInit reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

public static class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification,
    }

    /// <summary>Returned by StartInit; EndInit finishes the registration.</summary>
    public class Builder
    {
        internal string appId;

        // No notification is ever opened on this machine, so the handler is never called.
        public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
        {
            return this;
        }

        public void EndInit()
        {
            lock (sync)
            {
                OneSignal.appId = appId;
                if (userId.Length == 0) userId = Guid.NewGuid().ToString();
            }
        }
    }

    /// <summary>Stand-in only: one notification the stand-in holds.</summary>
    public class ScheduledNotification
    {
        public string id;
        public string appId;
        public DateTime sendAfterUtc;
        public Dictionary<string, string> contents;
        public List<string> playerIds;
    }

    public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

    static readonly object sync = new object();
    static string appId;
    static string userId = string.Empty;
    static readonly List<ScheduledNotification> pending = new List<ScheduledNotification>();
    static readonly HashSet<string> sent = new HashSet<string>();
    static string storePath;

    /// <summary>What the file holds: the service's pending notifications and the ids it has sent.</summary>
    class Store
    {
        public List<ScheduledNotification> pending = new List<ScheduledNotification>();
        public List<string> sent = new List<string>();
    }

    static readonly JsonSerializerOptions storeJson = new JsonSerializerOptions { IncludeFields = true };

    public static Builder StartInit(string appId)
    {
        // The game deletes notifications with its own web requests: make sure they reach the local replacement.
        UnityEngine.LocalServices.Start();
        lock (sync)
        {
            storePath = Path.ChangeExtension(UnityEngine.PlayerPrefs.FilePath, ".onesignal.json");
            Store store = File.Exists(storePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath), storeJson) : new Store();
            pending.Clear();
            pending.AddRange(store.pending);
            sent.Clear();
            sent.UnionWith(store.sent);
        }
        return new Builder { appId = appId };
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        lock (sync)
            return new OSPermissionSubscriptionState { subscriptionStatus = new OSSubscriptionState { userId = userId } };
    }

    /// <summary>Schedules a notification. Answers at once: onSuccess with {"id", "recipients"}, or onFailure
    /// with {"errors": [...]} when the request names no registered player, has no contents or a bad send_after.</summary>
    public static void PostNotification(Dictionary<string, object> data, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onFailure)
    {
        string error = null;
        ScheduledNotification n = new ScheduledNotification { id = Guid.NewGuid().ToString(), sendAfterUtc = DateTime.UtcNow };
        lock (sync)
        {
            n.appId = appId;
            object value;
            if (appId == null) error = "OneSignal is not initialised";
            else if (!data.TryGetValue("contents", out value) || !(value is IDictionary) || ((IDictionary)value).Count == 0)
                error = "contents must hold at least one language";
            else
            {
                n.contents = new Dictionary<string, string>();
                foreach (DictionaryEntry e in (IDictionary)value) n.contents[e.Key.ToString()] = e.Value == null ? null : e.Value.ToString();
                n.playerIds = new List<string>();
                if (data.TryGetValue("include_player_ids", out value) && value is IEnumerable && !(value is string))
                    foreach (object id in (IEnumerable)value) if (id != null) n.playerIds.Add(id.ToString());
                if (!n.playerIds.Contains(userId) || userId.Length == 0)
                    error = "include_player_ids names no subscribed player";
                else if (data.TryGetValue("send_after", out value) && value != null)
                {
                    DateTime at;
                    if (DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out at)
                        || DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out at))
                        n.sendAfterUtc = at;
                    else
                        error = "send_after is not a date: " + value;
                }
            }
            if (error == null)
            {
                pending.Add(n);
                Keep();
            }
        }
        if (error != null)
        {
            if (onFailure != null) onFailure(new Dictionary<string, object> { { "errors", new List<object> { error } } });
            return;
        }
        if (onSuccess != null) onSuccess(new Dictionary<string, object> { { "id", n.id }, { "recipients", 1 } });
    }

    /// <summary>Stand-in only: the notifications not yet due (due ones count as sent and leave the list).</summary>
    public static List<ScheduledNotification> GetPendingNotificationsForTest()
    {
        lock (sync)
        {
            DropDue();
            return new List<ScheduledNotification>(pending);
        }
    }

    /// <summary>Called by LocalServices for DELETE /api/v1/notifications/{id}: 200 when a pending one was
    /// removed, 400 when it was already sent, 404 when the id is unknown.</summary>
    internal static int DeleteFromService(string id)
    {
        lock (sync)
        {
            DropDue();
            if (pending.RemoveAll(n => n.id == id) > 0)
            {
                Keep();
                return 200;
            }
            return sent.Contains(id) ? 400 : 404;
        }
    }

    static void DropDue()
    {
        DateTime now = DateTime.UtcNow;
        foreach (ScheduledNotification n in pending) if (n.sendAfterUtc <= now) sent.Add(n.id);
        if (pending.RemoveAll(n => n.sendAfterUtc <= now) > 0) Keep();
    }

    /// <summary>Writes the pending and sent notifications to the file the next start reads.</summary>
    static void Keep()
    {
        if (storePath == null) return;
        File.WriteAllText(storePath, JsonSerializer.Serialize(new Store { pending = pending, sent = new List<string>(sent) }, storeJson));
    }
}
