/// <summary>
/// Shows the festival share activity as a single bound row. Activity_FestivalShare reads the period
/// active at TimeManager's ClientTrustyNowTime and fills one FestivalShareModel with that period's
/// reward. It then sets the row's state and progress title from the share profile. The row's taps
/// either claim the reward and report completion to GameAnalysis, or switch the main page's bottom
/// button and hide PopPage_Daily. Later bring-ins and each "UserProfileUpdate" message recompute
/// only the state and title.
/// </summary>
public class FestivalShareModel : UIBinding.ItemContext
{

	private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

	private readonly UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();

	private readonly UIBinding.Collection<ActivityRewardModel> _privateRewardList = new UIBinding.Collection<ActivityRewardModel>();

	public string Title
	{
		get
		{
			return _privateTitleProperty.GetValue();
		}
		set
		{
			_privateTitleProperty.SetValue(value);
		}
	}

	public int StateId
	{
		get
		{
			return _privateStateIdProperty.GetValue();
		}
		set
		{
			_privateStateIdProperty.SetValue(value);
		}
	}

	public UIBinding.Collection<ActivityRewardModel> RewardList
	{
		get
		{
			return _privateRewardList;
		}
	}

	public FestivalShareModel()
	{
	}

	public void OnTapReceive()
	{
		// The reward list goes to ActivityManager before the claim workflow runs.
		MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
		PageHepler.Workflow_ReceiveFestivalShareReward();
		GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.FestivalShare), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalShare));
	}

	public void OnTapGo()
	{
		MainPage mainPage = PageMgr.GetPage("MainPage", null, true) as MainPage;
		if (mainPage != null)
		{
			// Only the main page's bottom button is switched when the page exists, while
			// PopPage_Daily is hidden in either case.
			mainPage.ClickBottomBtn(new object[] { 2 });
		}
		PageMgr.Hide("PopPage_Daily");
	}
}

public class Activity_FestivalShare : AbstractPage
{

	private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Collection<FestivalShareModel> _privateTaskList = new UIBinding.Collection<FestivalShareModel>();

	private bool firstShow = false;

	private IShareRwdCfg cfg = null;

	private IShareRwdProfile pro = null;

	/// <summary>
	/// Cached from the period in Refresh and read by GetState, and it stays 0 if no period was
	/// active.
	/// </summary>
	private int targetCount = 0;

	public string Time
	{
		get
		{
			return _privateTimeProperty.GetValue();
		}
		set
		{
			_privateTimeProperty.SetValue(value);
		}
	}

	public string Des
	{
		get
		{
			return _privateDesProperty.GetValue();
		}
		set
		{
			_privateDesProperty.SetValue(value);
		}
	}

	public UIBinding.Collection<FestivalShareModel> TaskList
	{
		get
		{
			return _privateTaskList;
		}
	}

	public Activity_FestivalShare()
	{
	}

	private void GetState(FestivalShareModel model)
	{
		RewardTaskState state = pro.GetActivePeriodTaskState();
		// StateId is the profile's RewardTaskState cast to int.
		model.StateId = (int)state;
		int target = targetCount;
		int shared = pro.GetTodaySharedCount();
		// The shared count is capped at the target. For example, 5 shares with a target of 3 pass
		// 3 and 3 to the title.
		shared = shared > target ? target : shared;
		model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.FestivalShare, string.Empty, new object[] { shared, target });
	}

	private void Refresh()
	{
		// This page uses TimeManager's time here, not ActivityManager's Now.
		RewardSharePeriod period = cfg.GetActivePeriod(MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime);
		if (period == null)
		{
			return;
		}
		Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalShare);
		Des = LocalizeUtils.GetActivityDes(period.tag);
		targetCount = period.targetCount;
		// The row is built only when the list is empty, so a repeat Refresh does not add the
		// reward again.
		if (TaskList.Count <= 0)
		{
			FestivalShareModel model = UIBinding.UIBindingHelper.GetItem<FestivalShareModel>(0, TaskList);
			MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(period.reward, model.RewardList);
			GetState(model);
		}
		// Keeps TaskList at one row at most.
		PageHepler.RemoveMoreoutItem<UIBinding.Collection<FestivalShareModel>>(1, TaskList);
	}

	private void RefreshState()
	{
		int count = TaskList.Count;
		for (int i = 0; i < count; i++)
		{
			FestivalShareModel model = TaskList.GetItem(i);
			GetState(model);
		}
	}

	public override void OnCreate()
	{
		firstShow = true;
		cfg = CfgDataCollection.GetFestivalShareRwdCfgData(true);
		pro = ProfileMgr.FestivalShareRwdProfile;
		Refresh();
	}

	public override void OnBringIn()
	{
		if (!firstShow)
		{
			// After the first show, every bring-in refreshes the state and title.
			RefreshState();
		}
		Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(RefreshState));
	}

	public override void OnDismiss()
	{
		Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(RefreshState));
		if (firstShow)
		{
			firstShow = false;
		}
		base.OnDismiss();
	}
}
