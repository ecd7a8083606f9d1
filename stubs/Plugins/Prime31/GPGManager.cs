// Stands in for Prime31's GPGManager: the Play Game Services sign-in events.
using System;

namespace Prime31
{
    /// <summary>
    /// A static class here, where Prime31's GPGManager is a component fed by native messages.
    /// </summary>
    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;

        public static event Action<string> authenticationFailedEvent;

        internal static void RaiseAuthenticationSucceeded(string playerId)
        {
            if (authenticationSucceededEvent != null)
            {
                authenticationSucceededEvent(playerId);
            }
        }

        internal static void RaiseAuthenticationFailed(string error)
        {
            if (authenticationFailedEvent != null)
            {
                authenticationFailedEvent(error);
            }
        }
    }
}
