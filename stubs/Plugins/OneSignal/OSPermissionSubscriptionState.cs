// Stand-in for OSPermissionSubscriptionState (OneSignal push plug-in): the device's push state.
public class OSPermissionSubscriptionState
{
    public OSSubscriptionState subscriptionStatus;
}
