/*
 * Lists the fixed daily time windows of the daily period activity, each with its rewards, claim
 * state and a time-range title, and lets a row claim its reward. OnCreate builds all rows from the
 * period config through Refresh. Later bring-ins, and UserProfileUpdate messages while the page is
 * shown, rerun GetState on the existing rows through RefreshState. Each row's periodIdx carries
 * the config id, which OnTapReceive passes to the receive workflow.
 */
using System.Collections.Generic;
using UnityEngine;
using UIBinding;


public class DailyPeriodModel : UIBinding.ItemContext
{
    /// <summary>
    /// model
    /// </summary>
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Collection<ActivityRewardModel> _privateRewardList = new UIBinding.Collection<ActivityRewardModel>();
    /// <summary>
    /// view
    /// </summary>    
    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public int StateId
    {
        get { return this._privateStateIdProperty.GetValue(); }
        set { this._privateStateIdProperty.SetValue(value); }
    }

    public UIBinding.Collection<ActivityRewardModel> RewardList
    {
        get { return this._privateRewardList; }
    }

    //--api function
    public void OnTapReceive()
    {
        // Hands the row's rewards to the activity manager, then starts the receive workflow for
        // this window's config id, then reports the activity tag and time to analytics.
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        PageHepler.Workflow_ReceiveDailyPeriodRwd(periodIdx);

        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.DailyPeriod), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyPeriod));
    }

    //--data define
    public int periodIdx;

}


public class Activity_DailyPeriod : AbstractPage
{
    /// <summary>
    /// model
    /// </summary>
    private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Collection<DailyPeriodModel> _privatePeriodList = new UIBinding.Collection<DailyPeriodModel>();
    /// <summary>
    /// view
    /// </summary>    
    public string Time
    {
        get { return this._privateTimeProperty.GetValue(); }
        set { this._privateTimeProperty.SetValue(value); }
    }

    public string Des
    {
        get { return this._privateDesProperty.GetValue(); }
        set { this._privateDesProperty.SetValue(value); }
    }

    public UIBinding.Collection<DailyPeriodModel> PeriodList
    {
        get { return this._privatePeriodList; }
    }

    //--data define
    private IDailyPeriodRwdCfgData periodCfg;

    private IDailyPeriodRwdProfile periodProfile;

    /// <summary>
    /// True from OnCreate until the first OnDismiss. While it is set, OnBringIn skips RefreshState
    /// because Refresh has just filled the rows.
    /// </summary>
    private bool firstShow;
    //--function define
    #region host event
    private string ConvertSecOffsetToTime(float secOffset)
    {
        // Turns a seconds-from-midnight offset into HH:MM and drops the seconds; for example,
        // 45000 gives 12 hours and 30 minutes, so 12:30. Offsets of a day or more are not wrapped,
        // so 90000 gives 25:00.
        int num = (int)secOffset / 3600;
        int num2 = (int)(secOffset % 3600f) / 60;
        return string.Format("{0:D2}:{1:D2}", num, num2);
    }

    private int ConvertNowToSecOffset()
    {
        System.DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // Seconds since midnight of the trusted client time; for example, 08:15:30 gives 28800 +
        // 900 + 30 = 29730.
        return clientTrustyNowTime.Hour * 3600 + clientTrustyNowTime.Minute * 60 + clientTrustyNowTime.Second;
    }

    private void GetState(DailyPeriodModel model, DailyPeriodRwdCfgItem item)
    {

        // The state is looked up by config id, not by row position.
        DailyPeriodRwdState periodState = periodProfile.GetPeriodState(item.id);
        model.StateId = (int)periodState;
        var start = ConvertSecOffsetToTime(item.startOffset);
        // The window ends at start plus sustain; for example, start 43200 and sustain 7200 give
        // 12:00-14:00, followed by the localized Login text.
        var end = ConvertSecOffsetToTime(item.startOffset + item.sustain);
        model.Title = string.Format("{0}-{1} {2}", start, end, LanguageManager.GetValue("Login"));
    }
    #endregion

    #region internal function
    private void Refresh()
    {
        System.Collections.Generic.List<DailyPeriodRwdCfgItem> allPeriod = periodCfg.GetAllPeriod();
        if (allPeriod == null)
        {
            return;
        }
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyPeriod);
        Des = LocalizeUtils.GetActivityDes("DailyPeriod");
        int count = allPeriod.Count;
        for (int i = 0; i < count; i++)
        {
            DailyPeriodModel item = UIBindingHelper.GetItem(i, PeriodList);
           var daily = allPeriod[i];
            // Stores the config id rather than the loop index, because both the profile lookup in
            // GetState and the receive workflow take the id.
            item.periodIdx = daily.id;
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(daily.reward, item.RewardList);
            GetState(item,daily);
        }
        PageHepler.RemoveMoreoutItem(count, PeriodList);
    }

    private void RefreshState()
    {
        System.Collections.Generic.List<DailyPeriodRwdCfgItem> allPeriod = periodCfg.GetAllPeriod();
        if (allPeriod == null)
        {
            return;
        }
        // Walks the rows Refresh built and pairs each one with the config entry at the same
        // position, so this depends on GetAllPeriod keeping the same order and length as when the
        // rows were built.
        int count = PeriodList.Count;
        for (int i = 0; i < count; i++)
        {
            DailyPeriodModel item = PeriodList.GetItem(i);
            var  daily = allPeriod[i];
            GetState(item,daily);
        }
    }
    #endregion


    //--IEvent

    public override void OnCreate()
    {
        firstShow = true;
        periodCfg = CfgDataCollection.GetDailyPeriodRwdCfgData(true);
        periodProfile = ProfileMgr.DailyPeriodRwdProfile;
        Refresh();
    }

    public override void OnBringIn()
    {
        if (!firstShow)
        {
            RefreshState();
        }
        // Removed again in OnDismiss, so profile updates refresh the states only while the page is
        // shown.
        Messenger.AddListener("UserProfileUpdate", this.RefreshState);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", this.RefreshState);
        if (firstShow)
        {
            firstShow = false;
        }
        base.OnDismiss();
    }
}
