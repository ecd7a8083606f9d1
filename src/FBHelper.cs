/*
 * Shares an image to Facebook through a chain of asynchronous callbacks. PostImage initializes the
 * SDK when needed, LoginAndPostImage makes sure there is a logged-in session with an access token,
 * and PostImageToFB uploads the JPEG bytes as a LeanCloud file and shares a link to a server page
 * that carries the uploaded file's URL. Each failure on the login and upload paths calls the
 * caller's callback with false and a message, and a finished share reports true with the raw
 * result. Initialization and the token live in the Facebook SDK, not in this class.
 */
using System;
using UnityEngine;
using LeanCloud;
using System.Linq;
using System.Collections.Generic;
using Facebook.Unity;

public static class FBHelper
{
    /// <summary>
    /// App id passed to FB.Init, used only when the SDK is not yet initialized.
    /// </summary>
    private const string FBId = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// Facebook user id from the SDK's current access token, or null when the SDK holds no token.
    /// </summary>
    public static string UserId
    {
        get
        {
            if(AccessToken.CurrentAccessToken == null)
            {
                return null;
            }
            else
            {
                return AccessToken.CurrentAccessToken.UserId;
            }
        }
    }

    /// <summary>
    /// Starting point. When the SDK is uninitialized, work continues in the init callback. If the
    /// SDK is still uninitialized there, nothing further runs and the callback is never invoked.
    /// </summary>
    public static void PostImage(byte[] data, int width, int height, string title, string desc, Action<bool, string> callback)
    {
        if(!FB.IsInitialized)
        {
            FB.Init(FBId, true, false, true, false, true, null, "en_US", null,
                new InitDelegate(() =>
                {
                    if(FB.IsInitialized)
                    {
                        // Logs an app activation event with the SDK before moving on to login and
                        // posting.
                        FB.ActivateApp();
                        LoginAndPostImage(data, width, height, title, desc, callback);
                    }
                }));
        }
        else
        {
            LoginAndPostImage(data, width, height, title, desc, callback);
        }
    }

    /// <summary>
    /// Posts directly only when the session is logged in and also has a current access token.
    /// Otherwise it logs in with public_profile and email, posts on success, or passes the failure
    /// message on to the callback.
    /// </summary>
    private static void LoginAndPostImage(byte[] data, int width, int height, string title, string desc, Action<bool, string> callback)
    {
        var permissions = new List<string> { "public_profile", "email" };
        if(!FB.IsLoggedIn)
        {
            LogInWithReadPermissions(permissions, (success, result) =>
            {
                if(success)
                {
                    PostImageToFB(data, width, height, title, desc, callback);
                }
                else
                {
                    if(callback != null)
                    {
                        callback(false, result);
                    }
                }
            });
        }
        else
        {
            // A logged-in state without a token is handled like being logged out.
            if(AccessToken.CurrentAccessToken != null)
            {
                PostImageToFB(data, width, height, title, desc, callback);
            }
            else
            {
                LogInWithReadPermissions(permissions, (success, result) =>
                {
                    if(success)
                    {
                        PostImageToFB(data, width, height, title, desc, callback);
                    }
                    else
                    {
                        if(callback != null)
                        {
                            callback(false, result);
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Upload comes first and the share second, because the shared link needs the URL that
    /// LeanCloud assigns to the saved file.
    /// </summary>
    private static void PostImageToFB(byte[] data, int width, int height, string title, string desc, Action<bool, string> callback)
    {
        // App identifier plus a twelve-digit local timestamp to the minute, so two posts made in
        // the same minute get the same file name.
        string filename = Application.identifier + "_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".jpg";

        WWWForm form = new WWWForm();
        form.AddBinaryData("image", data, filename);

        // string.Replace swaps every occurrence of "index" in the configured URL, which gives the
        // address of the share page.
        string baseUrl = GameConfig.Url.Replace("index", "FBShare");

        AVFile file = new AVFile(filename, data, "image/jpeg");
        // On upload failure the exception is logged and callback reports failure.
        file.SaveAsync().ContinueWith(t => LM.Loom.DispatchToMainThread(() =>
        {
            // The task continuation can run off the main thread, so LM.Loom moves this body onto
            // the main thread before it calls Unity or the Facebook SDK.
            if (!t.IsFaulted)
            {
                // Query order is title, desc, file URL, width, height. For example, width 1080 and
                // height 1920 end the link with &width=1080&height=1920.
                string url = string.Format("{0}?title={1}&desc={2}&image={3}&width={4}&height={5}", baseUrl, title, desc, file.Url, width, height);
                FB.ShareLink(new Uri(url), callback:
                    (IShareResult result) =>
                    {
                        // HandleResult turns the share outcome into the caller's success flag and
                        // message.
                        HandleResult(result, callback);
                    });
            }
            else
            {
                Debug.LogException(t.Exception);
                if(callback != null)
                {
                    callback(false, t.Exception.Message);
                }
            }
        }));
    }

    /// <summary>
    /// Routes every SDK login result through LoginResult together with the permissions that were
    /// asked for.
    /// </summary>
    private static void LogInWithReadPermissions(List<string> permissions, Action<bool, string> callback)
    {
        FB.LogInWithReadPermissions(permissions, (result) => LoginResult(result, permissions, callback));
    }

    /// <summary>
    /// Checks run in a fixed order: null, error text, cancelled, non-empty raw result, and
    /// otherwise empty. Success is possible only in the non-empty branch, and only if the current
    /// token grants every requested permission. A missing token or one absent permission turns a
    /// completed login into a failure.
    /// </summary>
    private static void LoginResult(ILoginResult result, List<string> permissions, Action<bool, string> callback)
    {
        if(result == null)
        {
            Debug.Log("login result is null");

            if(callback != null)
            {
                callback(false, "login result is null");
            }
        }
        else if(!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);

            if(callback != null)
            {
                callback(false, result.Error);
            }
        }
        else if(result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);

            if(callback != null)
            {
                callback(false, result.RawResult);
            }
        }
        else if(!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:\n" + result.RawResult);

            bool containPermissions = true;
            if(AccessToken.CurrentAccessToken != null)
            {
                // Stops at the first permission the token lacks. For example, if email was
                // declined, the check fails even though public_profile was granted.
                foreach(var permission in permissions)
                {
                    if(!AccessToken.CurrentAccessToken.Permissions.Contains(permission))
                    {
                        containPermissions = false;
                        break;
                    }
                }
            }
            else
            {
                containPermissions = false;
            }
            
            if(containPermissions)
            {
                if(callback != null)
                {
                    callback(true, result.RawResult);
                }
            }
            else
            {
                Debug.Log("Requires permission failed");
                if(callback != null)
                {
                    callback(false, "Requires permission failed");
                }
            }
        }
        else
        {
            Debug.Log("Empty Response\n");

            if(callback != null)
            {
                callback(false, "Empty Response");
            }
        }
    }

    /// <summary>
    /// Uses the same check order as LoginResult for graph results, but with no permission check, so
    /// a non-empty raw result with no error or cancel counts as success.
    /// </summary>
    private static void GraphResult(IGraphResult result, Action<bool, string> callback)
    {
        if(result == null)
        {
            Debug.Log("login result is null");

            if(callback != null)
            {
                callback(false, "login result is null");
            }
        }
        else if(!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);

            if(callback != null)
            {
                callback(false, result.Error);
            }
        }
        else if(result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);

            if(callback != null)
            {
                callback(false, result.RawResult);
            }
        }
        else if(!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:\n" + result.RawResult);

            if(callback != null)
            {
                callback(true, result.RawResult);
            }
        }
        else
        {
            Debug.Log("Empty Response\n");

            if(callback != null)
            {
                callback(false, "Empty Response");
            }
        }
    }

    /// <summary>
    /// Classifies the share result. An error or a cancel reports false, and a non-empty raw result
    /// reports true with that text.
    /// </summary>
    private static void HandleResult(IShareResult result, Action<bool, string> callback)
    {
        if(result == null)
        {
            Debug.Log("login result is null");

            if(callback != null)
            {
                callback(false, "login result is null");
            }
        }
        else if(!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);

            if(callback != null)
            {
                callback(false, result.Error);
            }
        }
        else if(result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);

            if(callback != null)
            {
                callback(false, result.RawResult);
            }
        }
        else if(!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:\n" + result.RawResult);

            if(callback != null)
            {
                callback(true, result.RawResult);
            }
        }
        else
        {
            Debug.Log("Empty Response\n");

            if(callback != null)
            {
                callback(false, "Empty Response");
            }
        }
    }
}
