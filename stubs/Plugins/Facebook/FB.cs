// Stands in for the Facebook SDK's FB entry point: it initialises, but nobody is ever signed in, so login and sharing report failure.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        private const string NoServiceError = "Facebook is not available: no account can sign in";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests,
            string authResponse, string javascriptSDKLocale, HideUnityDelegate onHideUnity, InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// This stub records nothing, whereas the Facebook SDK logs an app-activation event for the
        /// app.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The callback gets a failed result at once; the Facebook SDK would show its login
            // dialog and report what the player chose.
            if (callback != null)
            {
                callback(new FailedResult(NoServiceError));
            }
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new FailedResult(NoServiceError));
            }
        }

        private sealed class FailedResult : ILoginResult, IShareResult
        {
            public FailedResult(string error)
            {
                Error = error;
            }

            public string Error { get; private set; }

            public bool Cancelled
            {
                get { return false; }
            }

            public string RawResult
            {
                get { return null; }
            }
        }
    }
}
