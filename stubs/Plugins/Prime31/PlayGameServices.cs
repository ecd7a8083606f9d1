// Stands in for Prime31's Play Game Services plug-in: nobody is ever signed in, so sign-in reports failure.
namespace Prime31
{
    public static class PlayGameServices
    {
        private const string NoServiceError = "Google Play Games is not available: no account can sign in";

        public static void enableDebugLog(bool shouldEnable)
        {
        }

        public static void setToastSettings(GPGToastPlacement placement)
        {
        }

        public static void attemptSilentAuthentication()
        {
            GPGManager.RaiseAuthenticationFailed(NoServiceError);
        }

        public static void authenticate()
        {
            GPGManager.RaiseAuthenticationFailed(NoServiceError);
        }

        public static bool isSignedIn()
        {
            return false;
        }

        public static void signOut()
        {
        }

        /// <summary>
        /// With nobody signed in the player info is empty.
        /// </summary>
        public static GPGPlayerInfo getLocalPlayerInfo()
        {
            return new GPGPlayerInfo();
        }

        public static void showAchievements()
        {
        }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
        }

        public static void showLeaderboards()
        {
        }
    }
}
