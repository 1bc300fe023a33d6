// Stand-in for Gley.GameServices (game-services sign-in plug-in): src only imports the namespaces (Gley,
// Gley.GameServices); this holds the sign-in state, which is "not signed in" unless a test says otherwise.
namespace Gley.GameServices
{
    public static class GameServicesSignIn
    {
        static bool signedIn;

        /// <summary>true once the player is signed in to the game service.</summary>
        public static bool IsLoggedIn() { return signedIn; }

        /// <summary>Stand-in only: a test's own call to sign the player in or out.</summary>
        public static void SetSignedInForTest(bool value) { signedIn = value; }
    }
}
