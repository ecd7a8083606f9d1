/*
 * Shows last season's results. OnCreate caches the season profile. OnBringIn copies the profile's
 * last medal count, last-season best and legendary medal count into three bindable properties.
 * Tapping the chest hides the page and starts the season chest flow for the cached season's start
 * time.
 */
using UIBinding;
using XLua;

/// <summary>
/// 赛季结算页
/// </summary>
public class PopPage_SeasonReward : AbstractPage
{
    private ISeasonProfile pro;

    private int chestId = 301;

    private readonly IntProperty _privateLeagueMedalProperty = new IntProperty();
    public int LeagueMedal
    {
        get { return _privateLeagueMedalProperty.GetValue(); }
        set { _privateLeagueMedalProperty.SetValue(value); }
    }

    private readonly IntProperty _privateBestMedalProperty = new IntProperty();
    public int BestMedal
    {
        get { return _privateBestMedalProperty.GetValue(); }
        set { _privateBestMedalProperty.SetValue(value); }
    }

    private readonly IntProperty _privateLegendMedalProperty = new IntProperty();
    public int LegendMedal
    {
        get { return _privateLegendMedalProperty.GetValue(); }
        set { _privateLegendMedalProperty.SetValue(value); }
    }

    public override void OnCreate()
    {
        pro = ProfileMgr.SeasonProfile;
    }

    public override void OnBringIn()
    {
        // The medal properties are set only when a profile was cached; otherwise they keep
        // whatever values they already held.
        if (pro != null)
        {
            LeagueMedal = pro.LastMedal;
            BestMedal = pro.LastSeasonBestMedal;
            LegendMedal = pro.LegendaryMedal;
        }
    }

    public void OnTapChest()
    {
        Hide();

        // The workflow is keyed by the cached profile's season start time, so OnCreate must have
        // run before this tap.
        PageHepler.Workflow_OpenSeasonChest(pro.LastSeasonStartAt);
    }

}
