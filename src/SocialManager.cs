/*
 * ISocial is the contract for a social backend. SocialManager is a facade that lazily binds
 * _social to GooglePlaySocialManager.Inst and forwards each call to it. Every method calls
 * InitSocial first when _social is null, then falls back if it is still null: callbacks get false,
 * GetUserId returns null, Authed returns false, and the other methods do nothing.
 */
using System;
using System.Collections.Generic;

using Prime31;




public interface ISocial
{
    void Authenticate(Action<bool, string> callback);
    bool Authed();

    void Logout();

    void ShowAchievement();
    void ReportAchievement(string achievementId, float percent = 100.0F);

    void LoadFriends(Action<bool, List<string>> callback);

    string GetUserId();
}


public class SocialManager : Singleton<SocialManager>
{
    ISocial _social = null;
    
    /// <summary>
    /// Binds once; later calls keep the first instance.
    /// </summary>
    public void InitSocial()
    {
        if (_social != null)
            return;

        _social = GooglePlaySocialManager.Inst;        
    }
       


    public void Authenticate(Action<bool, string> callback)
    {
        if(_social == null)
            InitSocial();

        if(_social != null)
        {
            _social.Authenticate(callback);
        }
        else
        {
            // The message is passed in the string slot that normally carries the user id.
            callback(false, "social plugin not integrated");
        }
    }

    public void Logout()
    {
        if(_social == null)
            InitSocial();

        if(_social != null)
        {
            _social.Logout();
        }
    }

    public void LoadFriends(Action<bool, List<string>> callback)
    {
        if (_social == null)
            InitSocial();

        if (_social != null)
        {
            _social.LoadFriends(callback);
        }
        else
        {
            // A null list is passed, not an empty one.
            callback(false, null);
        }
    }

    public void ShowAchievement()
    {
        if (_social == null)
            InitSocial();

        if (_social != null)
        {
            _social.ShowAchievement();
        }
    }
    public void ReportAchievement(string achievementId, float percent = 100.0F)
    {
        if (_social == null)
            InitSocial();

        if (_social != null)
        {
            // percent is forwarded, though the Google Play backend ignores it.
            _social.ReportAchievement(achievementId, percent);
        }
    }
    

    public string GetUserId()
    {
        if (_social == null)
            InitSocial();

        if (_social == null)
        {
            // null here, while the Google Play backend returns an empty string when not signed in.
            // Callers comparing ids see different values for the two cases.
            return null;
        }
        return _social.GetUserId();
    }

    public bool Authed()
    {
        if (_social == null)
            InitSocial();

        if (_social == null)
        {
            return false;
        }
        return _social.Authed();
    }
}
