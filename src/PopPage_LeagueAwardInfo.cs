/*
 * Fills a popup listing league rewards for the rank level passed in the "RankLevel" page
 * parameter. OnCreate builds the chest items and four blueprint items once. OnRefresh re-reads the
 * rank, sets the scalar values and calls Reflash, which recomputes every item's amount in place.
 * The private dataItem list keeps the blueprint items in creation order so Reflash can reach them
 * by index, which means OnCreate must run before any refresh.
 */
using UIBinding;
using UnityEngine;
using System.Collections.Generic;
using PelraRix;


/// <summary>
/// Each scalar property forwards get and set to a readonly backing property object, and each
/// collection is get-only, so the page changes collection contents through Add but never replaces
/// the instance.
/// </summary>
public class PopPage_LeagueAwardInfoModel : AbstractMode 
{
    public PopPage_LeagueAwardInfoModel(AbstractPage basePage)
        : base(basePage)
    {
    }

    public int RankLevel { get { return _privateRankLevelProperty.GetValue(); } set { _privateRankLevelProperty.SetValue(value); } } readonly IntProperty _privateRankLevelProperty = new IntProperty();
    public string Icon { get { return _privateIconProperty.GetValue(); } set { _privateIconProperty.SetValue(value); } } readonly Property<string> _privateIconProperty = new Property<string>();
    public int BpNum { get { return _privateBpNumProperty.GetValue(); } set { _privateBpNumProperty.SetValue(value); } } readonly IntProperty _privateBpNumProperty = new IntProperty();
    public int GoldNum { get { return _privateGoldNumProperty.GetValue(); } set { _privateGoldNumProperty.SetValue(value); } } readonly IntProperty _privateGoldNumProperty = new IntProperty();
    public int Times { get { return _privateTimesProperty.GetValue(); } set { _privateTimesProperty.SetValue(value); } } readonly IntProperty _privateTimesProperty = new IntProperty();
    public Collection<DataItem> ChestItemList { get { return _privateChestItemList; } } readonly Collection<DataItem> _privateChestItemList = new Collection<DataItem>();
    public Collection<DataItem> RequestBpItem { get { return _privateRequestBpItem; } } readonly Collection<DataItem> _privateRequestBpItem = new Collection<DataItem>();
    public Collection<DataItem> DonationBpItem { get { return _privateDonationBpItem; } } readonly Collection<DataItem> _privateDonationBpItem = new Collection<DataItem>();
    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } } readonly Property<string> _privateTitleProperty = new Property<string>();
    public int LeastNum { get { return _privateLeastNumProperty.GetValue(); } set { _privateLeastNumProperty.SetValue(value); } } readonly IntProperty _privateLeastNumProperty = new IntProperty();
    public bool BubbleVisible { get { return _privateBubbleVisibleProperty.GetValue(); } set { _privateBubbleVisibleProperty.SetValue(value); } } readonly BoolProperty _privateBubbleVisibleProperty = new BoolProperty();
    public string ChestGoldNum { get { return _privateChestGoldNumProperty.GetValue(); } set { _privateChestGoldNumProperty.SetValue(value); } } readonly Property<string> _privateChestGoldNumProperty = new Property<string>();
    public string ChestBpNum { get { return _privateChestBpNumProperty.GetValue(); } set { _privateChestBpNumProperty.SetValue(value); } } readonly Property<string> _privateChestBpNumProperty = new Property<string>();
    public string RequestDuration { get { return _privateRequestDurationProperty.GetValue(); } set { _privateRequestDurationProperty.SetValue(value); } } readonly Property<string> _privateRequestDurationProperty = new Property<string>();
    public Collection<DataItem> BlueprintItemList { get { return _privateBlueprintItemList; } } readonly Collection<DataItem> _privateBlueprintItemList = new Collection<DataItem>();

    /// <summary>
    /// Passes the fixed chest id 301, the current RankLevel and an offset of Vector2.left * 100,
    /// which is (-100, 0), to the shared chest bubble helper.
    /// </summary>
    public void CallBubble()
    {
        PageHepler.CallChestBubble(301, Direction.Left, RankLevel, Vector2.left * 100, Direction.Top);
    }
}

public class PopPage_LeagueAwardInfo : AbstractPage<PopPage_LeagueAwardInfoModel>
{
    List<DataItem> dataItem = new List<DataItem>();
    /// <summary>
    /// Seven fixed chest ids; OnCreate makes one chest item per id, in this order.
    /// </summary>
    static List<int> ChestIdList = new List<int>() { 22, 23, 24, 25, 26, 27, 28 };
    public override void OnCreate()
    {
        // int.Parse throws a FormatException if the parameter's text is not an integer, so callers
        // must supply a numeric RankLevel.
        StandardModel.RankLevel = int.Parse(Param["RankLevel"].ToString());
        StandardModel.BubbleVisible = false;

        // The configured duration is divided by 3600 with integer division before formatting, so
        // 7200 shows as 2 and 5400 also as 1.
        StandardModel.RequestDuration = LanguageManager.GetValue("DonationHours_6",
            CfgDataCollection.GetMiscCfgData().DonationRequestDuration / 3600);

        foreach (int i in ChestIdList)
        {
            DataItem item = new DataItem();
            item.RankLevel = StandardModel.RankLevel;
            item.Icon = UIDataUtils.GetBattleChestSpriteName(i);
            item.Num = CfgDataCollection.GetLeagueSupplyBoxCfgData().GetRewardBlueprintAmount(item.RankLevel, i);
            item.ChestId = i;
            StandardModel.ChestItemList.Add(item);
        }


        // Odd i gets the common icon and PT name, even i the rare icon and XY name; i 1 and 2 go
        // to RequestBpItem, 3 and 4 to DonationBpItem, and each amount comes from league property
        // p1 to p4.
        for (int i = 1; i <= 4; i++)
        {
            DataItem item = new DataItem();
            item.Icon = i == 1 || i == 3 ? "Icon_Blueprint_Common":"Icon_Blueprint_Rare";
            item.Name = i == 1 || i == 3 ? LanguageManager.GetValue("PT") : LanguageManager.GetValue("XY");
            item.Num = GetNum("p" + i);
            if (i == 1 || i == 2)
                StandardModel.RequestBpItem.Add(item);
            else StandardModel.DonationBpItem.Add(item);
            // Every item is also stored here in order p1 to p4, the order Reflash indexes by.
            dataItem.Add(item);
        }

    }

    public override void OnBringIn()
    {
    }

    public override void OnRefresh()
    {

        StandardModel.RankLevel = int.Parse(Param["RankLevel"].ToString());

        // Gold and daily times are set only here, not in OnCreate, so they stay unfilled until the
        // first refresh.
        StandardModel.GoldNum = CfgDataCollection.GetLeagueBattleRewardCfgData().CalcPvpRewardGoldAmount(StandardModel.RankLevel);
        StandardModel.Times = CfgDataCollection.GetMiscCfgData().MaxRwdTimesEveryDay;

        StandardModel.Title = LocalizeUtils.GetLeagueTitle(StandardModel.RankLevel);
        // BpNum uses chest id 301, the same id CallBubble passes, not one of the ChestIdList ids.
        int chestId = 301;
        int bpCount = CfgDataCollection.GetLeagueSupplyBoxCfgData().GetRewardBlueprintAmount(StandardModel.RankLevel, chestId);

        StandardModel.BpNum = bpCount;
        Reflash();
    }

    /// <summary>
    /// Updates the items OnCreate made instead of rebuilding the collections; blueprint item i is
    /// read as dataItem[i - 1], so this throws if fewer than four were created.
    /// </summary>
    public void Reflash()
    {
        foreach (var item in StandardModel.ChestItemList.Items)
        {
            item.RankLevel = StandardModel.RankLevel;
            item.Icon = UIDataUtils.GetBattleChestSpriteName(item.ChestId);
            item.Num = CfgDataCollection.GetLeagueSupplyBoxCfgData().GetRewardBlueprintAmount(item.RankLevel, item.ChestId);
        }

        for (int i = 1; i <= 4; i++)
        {
            DataItem item = dataItem[i - 1];
            item.Num = GetNum("p" + i);
        }

    }
    public override void OnDismiss()
    {

        StandardModel.BubbleVisible = false;
    }

    /// <summary>
    /// Looks up a per-level value such as "p3" in the league config for the current RankLevel.
    /// </summary>
    private int GetNum(string propertyName)
    {
        return CfgDataCollection.GetLeagueCfgData().GetPropertyByLevel(StandardModel.RankLevel, propertyName);
    }
}
