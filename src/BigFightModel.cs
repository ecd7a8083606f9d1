/*
 * Row context for one BigFight task: a bindable title, a state and a reward list filled by
 * Activity_BigFight, plus the handlers for the claim and go buttons.
 */
using UIBinding;

public class BigFightModel : UIBinding.ItemContext
{
    /// <summary>
    /// Index in the active period's task list, set by Activity_BigFight.Refresh.
    /// </summary>
    public int taskIdx;

    readonly Property<string> _privateTitleProperty = new Property<string>();
    /// <summary>
    /// Holds the RewardTaskState that GetState casts to int.
    /// </summary>
    readonly IntProperty _privateStateIdProperty = new IntProperty();
    readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();

    public BigFightModel()
    {
    }

    public string Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }

    public int StateId
    {
        get
        {
            return this._privateStateIdProperty.GetValue();
        }
        set
        {
            this._privateStateIdProperty.SetValue(value);
        }
    }

    public Collection<ActivityRewardModel> RewardList
    {
        get
        {
            return this._privateRewardList;
        }
    }

    /// <summary>
    /// “领取”按钮点击
    /// </summary>
    public void OnTapReceive()
    {
        // The reward list goes to ActivityManager before the claim workflow runs, and the
        // analytics event is sent afterwards.
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);

        PageHepler.Workflow_ReceiveCommonActivityFightReward(CfgDataCollection.GetBigFightRwdCfgData(), ProfileMgr.BigFightRwdProfile, taskIdx);

        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.BigFight), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.BigFight));
    }

    /// <summary>
    /// 去活动进行中界面,由外层决定切换到哪个页面
    /// </summary>
    public void OnTapGo()
    {
        // Only hides "PopPage_Daily"; nothing here opens another page.
        PageMgr.Hide("PopPage_Daily");
    }
}
