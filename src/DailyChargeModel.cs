/*
 * Backs one row of the daily-charge list. Activity_DailyCharge fills the bound Title, StateId and
 * RewardList, and taskIdx tells the tap handlers which task of the active period this row is.
 * Receiving runs the recharge reward workflow and logs completion; going opens the diamond store
 * and hides the daily popup.
 */
using UIBinding;
using UnityEngine;

public class DailyChargeModel:ItemContext
{

    public int taskIdx;//索引

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();

    private readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();


    public DailyChargeModel()
    {
    }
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

    public Collection<ActivityRewardModel> RewardList
    {
        get
        {
            return this._privateRewardList;
        }
    }


    public void OnTapReceive()
    {
        // Runs before the workflow, with the rewards currently shown on this row.
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        // taskIdx must already be set by the page's Refresh.
        PageHepler.Workflow_ReceiveCommonActivityResReward(CfgDataCollection.GetDailyRechargeRwdCfgData(true), ProfileMgr.DailyRechargeRwdProfile, taskIdx);

        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.DailyCharge), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyCharge));

    }

    public void OnTapGo()
    {
        PageHepler.ToStore(PageHepler.StoreType.Diamond);
        PageMgr.Hide("PopPage_Daily");
    }

}
