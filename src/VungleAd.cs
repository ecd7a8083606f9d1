/*
 * Drives a Vungle video placement and caps how many ads are shown per day, keeping the tally as
 * JSON in the local user profile. Awake subscribes to the SDK's events, loads settings and
 * restores the saved tally, creating one dated today with a count of zero when nothing can be
 * read. Start initialises the SDK. RequestAd and IsAdAvailable both reset the count when the
 * server date changes and refuse once the daily cap is reached. PlayAd increments the count and
 * saves it, and pausing the app saves it too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialised with JsonUtility; Date is a yyyy-MM-dd string in the server's time zone, and Count is
/// the number of plays started on that date.
/// </summary>
[Serializable]
public class VungleShowRecord
{
    public string Date;
    public int Count;
}

public class VungleAd : VideoAd
{
    /// <summary>
    /// Set only by the initialise event; RequestAd and IsAdAvailable report nothing available until
    /// it is true.
    /// </summary>
    private bool _inited = false;

    /// <summary>
    /// Passed to every playAd call. The orientation entry is added in Start, and userTag is
    /// overwritten before each play.
    /// </summary>
    private readonly Dictionary<string, object> _options = new Dictionary<string, object>();

    private VungleParam _vungleParam;

    private VungleShowRecord _vungleShowRecord;

    private void Awake()
    {
        Vungle.onAdStartedEvent += VungleOnAdStartedEvent;
        Vungle.onAdFinishedEvent += VungleOnAdFinishedEvent;
        Vungle.adPlayableEvent += VungleOnAdPlayableEvent;
        Vungle.onInitializeEvent += VungleOnInitializeEvent;
        DontDestroyOnLoad(gameObject);
        _vungleParam = Loader.ScriptableConfigLoader<AdParams>("AdParams").VungleParam;

        // A null result from the stored JSON falls back to a fresh record for today.
        var showRecord = JsonUtility.FromJson<VungleShowRecord>(ProfileMgr.LocalUserProfile.VungleShowRecord);
        if (showRecord == null)
        {
            showRecord = new VungleShowRecord()
            {
                Date = TimeManager.Inst.ServerDateTimeAtServerTimezone.ToString("yyyy-MM-dd"),
                Count = 0
            };
        }

        _vungleShowRecord = showRecord;
    }


    private void VungleOnAdPlayableEvent(string placementID, bool adPlayable)
    {
        if (_vungleParam.EnableLog)
        {
            Debug.Log("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
        }
        if (this.OnAdAvailabilityChange != null)
        {
            this.OnAdAvailabilityChange();
        }
    }

    private void VungleOnInitializeEvent()
    {
        _inited = true;
        if (_vungleParam.EnableLog)
        {
            Debug.Log(string.Concat("Vungle initialized"));
        }
    }

    private void VungleOnAdStartedEvent(string placementID)
    {
        if (_vungleParam.EnableLog)
        {
            Debug.Log("Ad " + placementID + " is starting!");
        }
    }

    private void VungleOnAdFinishedEvent(string placementID, AdFinishedEventArgs args)
    {
        if (_vungleParam.EnableLog)
        {
            Debug.Log("Ad finished - placementID " + placementID + ", was call to action clicked:" +
                      args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);
        }

    }

    private void OnDestroy()
    {
        Vungle.onAdStartedEvent -= VungleOnAdStartedEvent;
        Vungle.onAdFinishedEvent -= VungleOnAdFinishedEvent;
        Vungle.adPlayableEvent -= VungleOnAdPlayableEvent;
        Vungle.onInitializeEvent -= VungleOnInitializeEvent;
    }

    private void Start()
    {
        if (!_inited)
        {
            Vungle.setLogEnable(_vungleParam.EnableLog);
            Vungle.init(_vungleParam.AppID, new[] { _vungleParam.PlacementId });

            // Added only in the branch where Start initialises the SDK.
            _options.Add("orientation", false);
        }
    }

    public override void PlayAd()
    {
        // IsAdAvailable also applies the date reset and the daily cap before asking the SDK.
        if (IsAdAvailable())
        {
            _options["userTag"] = UserId;
            Vungle.playAd(_options, _vungleParam.PlacementId);
            // The count goes up when playback is requested, not when the ad finishes, and the
            // profile is saved immediately.
            _vungleShowRecord.Count += 1;
            ProfileMgr.LocalUserProfile.VungleShowRecord = JsonUtility.ToJson(_vungleShowRecord);
            ProfileMgr.LocalUserProfile.Save();
        }
        else if (_vungleParam.EnableLog)
        {
            Debug.LogWarning("Ad not Available");
        }
    }

    private bool ShowCountOverflow()
    {
        // With ShowCountPerDay set to 5, the fifth play makes Count 5, and 5 >= 5 blocks further
        // loads and availability until the date changes.
        return _vungleShowRecord.Count >= _vungleParam.ShowCountPerDay;
    }

    public override void RequestAd()
    {
        if (_inited)
        {
            string currentDate = TimeManager.Inst.ServerDateTimeAtServerTimezone.ToString("yyyy-MM-dd");
            // Plain string comparison: any change in the formatted date starts a new day with a
            // count of zero.
            if (_vungleShowRecord.Date != currentDate)
            {
                _vungleShowRecord.Date = currentDate;
                _vungleShowRecord.Count = 0;
            }

            if (!ShowCountOverflow())
            {
                Vungle.loadAd(_vungleParam.PlacementId);
            }
        }
    }

    public override bool IsAdAvailable()
    {
        string currentDate = TimeManager.Inst.ServerDateTimeAtServerTimezone.ToString("yyyy-MM-dd");
        if (_vungleShowRecord.Date != currentDate)
        {
            _vungleShowRecord.Date = currentDate;
            _vungleShowRecord.Count = 0;
        }

        if (ShowCountOverflow())
        {
            return false;
        }
        // The cap is checked before initialisation, so false covers three cases: capped, not
        // initialised and no ad loaded.
        return _inited && Vungle.isAdvertAvailable(_vungleParam.PlacementId);
    }

    /// <summary>
    /// On pause the tally is saved and the SDK is told to pause; resuming only notifies the SDK.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
            ProfileMgr.LocalUserProfile.VungleShowRecord = JsonUtility.ToJson(_vungleShowRecord);
            ProfileMgr.LocalUserProfile.Save();
        }
        else
        {
            Vungle.onResume();
        }
    }
}
