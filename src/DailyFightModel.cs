/*
 * Backs one row of a daily fight-reward list, with bound Title, StateId and RewardList and plain
 * fields read by the tap handlers. OnTapReceive runs the fight reward workflow for taskIdx on the
 * festival-fight config and profile, then logs completion. OnTapGo navigates by limitType,
 * targeType and limitValue, then hides the daily popup.
 */
using UIBinding;

public class DailyFightModel : ItemContext
{
    public int taskIdx;//索引
    public string limitType;
    /// <summary>
    /// Held as object; OnTapGo converts it with ToString and int.Parse for TK-ID, so it must print
    /// as an integer or a FormatException is thrown.
    /// </summary>
    public object limitValue;
    public string targeType;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();


    private readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();

    public DailyFightModel()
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
        PageHepler.Workflow_ReceiveCommonActivityFightReward(CfgDataCollection.GetDailyFestivalFightRwdCfgData(true), ProfileMgr.DailyFestivalFightRwdProfile, taskIdx);

        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.DailyFight), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyFight));

    }

    public void OnTapGo()
    {
        MainPage mainPage = PageMgr.GetPage("MainPage", null, true) as MainPage;
        // Under TK-AL only FW, FC and FK targets navigate (bottom button 5, then social tab 1);
        // other targets just close the popup.
        if (limitType == "TK-AL")
        {

            if(targeType== "FW" || targeType== "FC" || targeType== "FK")
            {

                mainPage.ClickBottomBtn(5);
                Main_SocialPage socialPage = PageMgr.GetPage("Main_SocialPage", null, true) as Main_SocialPage;
                if(socialPage!=null)
                {
                    socialPage.ClickTab(1);
                }
                
            }



            
        }
        else if (limitType == "TK-ID")
        {

            int limitValueInt = int.Parse(limitValue.ToString());

            // An already equipped tank needs no navigation. An owned tank is selected and bottom
            // button 2 opens; an unowned one opens PopPage_FirstCharge for id 201 and the PushTank
            // store otherwise.
            if (!MonoSingleton<TankInfoManager>.Inst.IsEquiped(limitValueInt))
            {
                if(MonoSingleton<TankInfoManager>.Inst.IsOwned(limitValueInt))
                {

                    MonoSingleton<TankInfoManager>.Inst.CurSelectedTankId = limitValueInt;
                    mainPage.ClickBottomBtn(2);
                }
                else
                {
                    if(limitValueInt==201)
                    {
                        PageMgr.ShowPopPage("PopPage_FirstCharge", null);
                    }
                    else
                    {
                        PageHepler.ToStore(PageHepler.StoreType.PushTank);
                    }
                  
                }
            }
        }
        PageMgr.Hide("PopPage_Daily");


    }


}
