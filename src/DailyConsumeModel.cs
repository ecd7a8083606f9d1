/*
 * Backs one row of the daily-consume list: the page fills the bound Title, StateId and RewardList
 * and sets taskIdx and targetType. OnTapReceive runs the consume reward workflow for taskIdx and
 * logs completion. OnTapGo uses targetType to choose which main-page button, and for LT2 which
 * social tab, to open, then hides the daily popup.
 */
using UIBinding;
using UnityEngine;

public class DailyConsumeModel : ItemContext
{
    public int taskIdx;//索引
    /// <summary>
    /// Copied from the task config by Activity_DailyConsume.Refresh; OnTapGo branches on it.
    /// </summary>
    public string targetType;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();

    private readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();


    public DailyConsumeModel()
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
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        PageHepler.Workflow_ReceiveCommonActivityResReward(CfgDataCollection.GetDailyConsumeRwdCfgData(true), ProfileMgr.DailyConsumeRwdProfile, taskIdx);

        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.DailyConsume), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyConsume));

    }

    public void OnTapGo()
    {
        MainPage mainPage = PageMgr.GetPage("MainPage", null, true) as MainPage;

        // LT2 goes to bottom button 5 and then social tab 1; every other type goes to bottom
        // button 2.
        if(targetType=="LT2")
        {
            mainPage.ClickBottomBtn(5);
            Main_SocialPage socialPage = PageMgr.GetPage("Main_SocialPage", null, true) as Main_SocialPage;
            socialPage.ClickTab(1);
        }
        else
        {
            mainPage.ClickBottomBtn(2);
        }
        




        // Runs on both branches, closing the daily popup after navigation.
        PageMgr.Hide("PopPage_Daily");
    }


}
