// Stand-in for OSNotificationOpenedResult (OneSignal push plug-in): what the "notification opened"
// handler receives; the game reads nothing from it.
public class OSNotificationOpenedResult
{
}
