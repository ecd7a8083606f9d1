/// <summary>
/// Bound row model for one day of the festival login activity, holding a title, a state id and a
/// reward list. It has a tap handler that claims that day's reward and reports the activity as
/// completed to GameAnalysis.
/// </summary>
public class FestivalLoginModel : UIBinding.ItemContext
{
	/// <summary>
	/// This is the day index passed to the claim workflow. It defaults to 0 until the row is
	/// filled.
	/// </summary>
	public int dayIdx = 0;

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

	public FestivalLoginModel()
	{
	}

	public void OnTapReceive()
	{
		// The reward list goes to ActivityManager before the claim workflow starts for dayIdx.
		MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
		PageHepler.Workflow_ReceiveFestivalLoginRwd(dayIdx);
		GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.FestivalLogin), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalLogin));
	}
}
