/*
 * Backs the daily gift panel with a countdown text and a bound list of DailyGiftModel items. Each
 * DoTiming call does one of two things. In countdown mode it shows the time left until tomorrow
 * and asks the daily gift profile to refresh once that profile's data is stale. Otherwise it lets
 * each gift in the list refresh itself.
 */
using System;
using UIBinding;
using UnityEngine;

public class MissionDailyModel : UIBinding.Context
{
    private UIBinding.BoolProperty _privateIsCountDownProperty = new UIBinding.BoolProperty();
    private UIBinding.Property<String> _privateCountDownTimeProperty = new UIBinding.Property<String>();
    private UIBinding.Collection<DailyGiftModel> _privateGiftList = new UIBinding.Collection<DailyGiftModel>();


    public bool IsCountDown
    {
        get { return this._privateIsCountDownProperty.GetValue(); }
        set { this._privateIsCountDownProperty.SetValue(value); }
    }

    public String CountDownTime
    {
        get { return this._privateCountDownTimeProperty.GetValue(); }
        set { this._privateCountDownTimeProperty.SetValue(value); }
    }

    public UIBinding.Collection<DailyGiftModel> GiftList
    {
        get
        {
            return this._privateGiftList;
        }
    }

    public void DoTiming()
    {
        if (IsCountDown)
        {
            CountDownTime = TimeFormatter.FormatTime(MonoSingleton<TimeManager>.Inst.SecondsToTomorrow, TimeFormatter.TimeUnitType.t1);
            CheckIfStale();
        }
        else
        {
            for (int i = 0; i < GiftList.Count; i++)
            {
                DailyGiftModel dailyGiftModel = GiftList.GetItem(i);
                dailyGiftModel.RefreshPerSecondIfNeed();
            }
        }
    }


    /// <summary>
    /// A refresh request is sent only while the profile reports IsStale.
    /// </summary>
    public void CheckIfStale()
    {
        IDailyGiftProfile dailyGiftProfile = ProfileMgr.DailyGiftProfile;
        if (dailyGiftProfile.IsStale)
        {
            dailyGiftProfile.RequestRefreshDailyGift();
        }
    }
}
