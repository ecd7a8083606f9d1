// Stands in for Prime31's Play Game Services plug-in: nobody signs in unless the environment names a local player (PLAY_GAMES_PLAYER_ID, PLAY_GAMES_PLAYER_NAME).
using System;

namespace Prime31
{
    public static class PlayGameServices
    {
        private const string NoServiceError = "Google Play Games is not available: no account can sign in";

        private static bool _signedIn;

        public static void enableDebugLog(bool shouldEnable)
        {
        }

        public static void setToastSettings(GPGToastPlacement placement)
        {
        }

        public static void attemptSilentAuthentication()
        {
            authenticate();
        }

        /// <summary>
        /// Signs in the local player that PLAY_GAMES_PLAYER_ID names; with none, sign-in fails.
        /// </summary>
        public static void authenticate()
        {
            string playerId = LocalPlayerId();
            if (playerId == null)
            {
                _signedIn = false;
                GPGManager.RaiseAuthenticationFailed(NoServiceError);
                return;
            }
            _signedIn = true;
            GPGManager.RaiseAuthenticationSucceeded(playerId);
        }

        public static bool isSignedIn()
        {
            return _signedIn && LocalPlayerId() != null;
        }

        public static void signOut()
        {
            _signedIn = false;
        }

        /// <summary>
        /// The signed-in player, or empty info when nobody is signed in.
        /// </summary>
        public static GPGPlayerInfo getLocalPlayerInfo()
        {
            if (!isSignedIn())
            {
                return new GPGPlayerInfo();
            }
            return new GPGPlayerInfo
            {
                playerId = LocalPlayerId(),
                name = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER_NAME") ?? string.Empty
            };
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

        private static string LocalPlayerId()
        {
            string playerId = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER_ID");
            return string.IsNullOrEmpty(playerId) ? null : playerId;
        }
    }
}
