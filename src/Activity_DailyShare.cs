/*
 * Shows the single daily share task with a fixed reward, its claim state and a progress title
 * based on the shared count. Refresh builds the row once, from OnCreate. Later bring-ins, and
 * UserProfileUpdate messages while the page is shown, only rerun GetState. Tapping receive starts
 * the share reward workflow, while tapping go switches the main page's bottom tab and closes the
 * daily popup.
 */
using UIBinding;


public class DailyShareModel : UIBinding.ItemContext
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
        // Starts the receive workflow first, then hands the row's rewards to the activity manager,
        // then reports the tag and time to analytics.
        PageHepler.Workflow_ReceiveDailyShareReward();
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.DailyShare), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyShare));
    }

    public void OnTapGo()
    {
        MainPage page = PageMgr.GetPage("MainPage", null, true) as MainPage;
        if (page!=null)
        {
            page.ClickBottomBtn(2);
        }
        // Hides the popup even when the page lookup does not yield a MainPage.
        PageMgr.Hide("PopPage_Daily");
    }
}


public class Activity_DailyShare : AbstractPage
{
    /// <summary>
    /// model
    /// </summary>
    private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Collection<DailyShareModel> _privateTaskList = new UIBinding.Collection<DailyShareModel>();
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

    public UIBinding.Collection<DailyShareModel> TaskList
    {
        get { return this._privateTaskList; }
    }

    //--data define
    private bool firstShow;

    private IShareRwdProfile pro;

    //--function define
    #region host event
    private void GetState(DailyShareModel model)
    {
        RewardTaskState activePeriodTaskState = pro.GetActivePeriodTaskState();
        model.StateId = (int)activePeriodTaskState;
        // Only one share per day counts, so progress is capped at 1; for example, 3 shares today
        // still show 1/1.
        int targetAmount = 1;
        int todaySharedCount = pro.GetTodaySharedCount();
        todaySharedCount = ((todaySharedCount > targetAmount) ? targetAmount : todaySharedCount);
        // No target type is passed here; the title arguments are the capped count and the target.
        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.DailyShare, string.Empty, new object[2]
        {
            todaySharedCount,
            targetAmount
        });
    }
    #endregion

    #region internal function
    private void Refresh()
    {
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyShare);
        Des = LocalizeUtils.GetActivityDes("DailyShare");
        // Builds the row only when the list is empty, so repeated calls keep the existing row and
        // its rewards. The reward string is fixed here and is not read from config.
        if (TaskList.Count <= 0)
        {
            DailyShareModel task = UIBindingHelper.GetItem(0, TaskList);
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel("R-JB:100", task.RewardList);
            GetState(task);
        }
        // Passes 1 as the row count, which matches the single task row.
        PageHepler.RemoveMoreoutItem<Collection<DailyShareModel>>(1, TaskList);
    }

    private void RefreshState()
    {
        int count = TaskList.Count;
        for (int i = 0; i < count; i++)
        {
            DailyShareModel item = TaskList.GetItem(i);
            GetState(item);
        }
    }
    #endregion

    //--IEvent


    public override void OnCreate()
    {
        firstShow = true;
        pro = ProfileMgr.DailyShareRwdProfile;
        Refresh();
    }

    public override void OnBringIn()
    {
        // Skipped on the first bring-in, right after Refresh has filled the row. OnDismiss clears
        // firstShow for later bring-ins.
        if (!firstShow)
        {
            RefreshState();
        }
        // Removed again in OnDismiss, so profile updates refresh the state only while the page is
        // shown.
        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);
        if (firstShow)
        {
            firstShow = false;
        }
        base.OnDismiss();
    }
}
