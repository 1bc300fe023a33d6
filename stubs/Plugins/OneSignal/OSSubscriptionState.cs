// Stand-in for OSSubscriptionState (OneSignal push plug-in): the device's subscription, with the player
// id the push service gave it (empty until OneSignal.EndInit).
public class OSSubscriptionState
{
    public string userId;
}
