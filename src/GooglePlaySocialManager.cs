/*
 * Implements ISocial on the Prime31 Play Game Services plugin. Construct subscribes to
 * GPGManager's sign-in success and failure events, and Release unsubscribes them. Authenticate
 * answers at once when already signed in. Otherwise it parks the callback in _signCallback and
 * starts sign-in; whichever event fires next invokes that callback once and clears it. The user
 * IDs handed out are MD5 hashes of the Play player id, or an empty string when not signed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class GooglePlaySocialManager : MonoSingletonAC<GooglePlaySocialManager>, ISocial
{
    private Action<bool, string> _signCallback;

    public bool EditorAuthed = false;
    public string EditorSocialId = "EDITOR_SOCIAL_ID_PLACEHOLDER";

    protected override void Construct()
    {
        GPGManager.authenticationSucceededEvent += SignInSucceededEvent;
        GPGManager.authenticationFailedEvent += SignInFailedEvent;

        DontDestroyOnLoad(gameObject);

        // Replaces the inspector default with the device id.
        EditorSocialId = Identifys.DeviceId;
    }

    public void Authenticate(Action<bool, string> callback)
    {
        if (Authed())
        {
            callback(true, GetUserId());
        }
        else
        {
            // Only one callback is held. A second Authenticate before an event arrives replaces
            // the first, which is then never invoked.
            _signCallback = callback;

            PlayGameServices.authenticate();
        }
    }

    public bool Authed()
    {
        return PlayGameServices.isSignedIn();
    }

    public void Logout()
    {
        PlayGameServices.signOut();
    }

    public string GetUserId()
    {
        if (Authed())
        {
            string pid = PlayGameServices.getLocalPlayerInfo().playerId;

            Debug.Log("Google Account : " + pid);

            // Callers receive the hash, never the raw player id.
            return EncryptUtils.Md5(pid);
        }
        return string.Empty;
    }

    public void ShowAchievement()
    {
        PlayGameServices.showAchievements();
    }

    public void ReportAchievement(string achievementId, float percent = 100.0F)
    {
        // percent is not used: the achievement is fully unlocked when signed in and silently
        // skipped otherwise.
        if (PlayGameServices.isSignedIn())
            PlayGameServices.unlockAchievement(achievementId, true);
    }

    public void LoadFriends(Action<bool, List<string>> callback)
    {
        //Google play不好实现加载好友。
    }

    public void ShowLeaderboards()
    {
        if(Authed())
            PlayGameServices.showLeaderboards();
        else
            PlayGameServices.authenticate();
    }

    private void SignInSucceededEvent(string playerId)
    {
        Debug.Log("SignInSucceededEvent");

        // Events can also come from sign-ins started without a callback, such as the silent
        // attempt or ShowLeaderboards; then only the log runs.
        if (_signCallback != null)
        {
            _signCallback(true, GetUserId());

            // Cleared after the call so that a later event cannot invoke the same callback again.
            _signCallback = null;
        }
    }

    private void SignInFailedEvent(string error)
    {
        Debug.Log("SignInFailedEvent : " + error);

        if (_signCallback != null)
        {
            _signCallback(false, string.Empty);

            _signCallback = null;
        }
    }

    protected override void Release()
    {
        GPGManager.authenticationSucceededEvent -= SignInSucceededEvent;
        GPGManager.authenticationFailedEvent -= SignInFailedEvent;

        _signCallback = null;
    }
}
