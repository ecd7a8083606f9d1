/*
 * Shows a popup listing reward entries taken from the page's Param dictionary, one BoxInfoItem per
 * entry. OnBringIn grows the item collection so it has at least Param.Count items, then calls
 * Refresh. Refresh fills the items in key order, passes the optional box level to the "BX" entry
 * and hides any unused items. Tapping a box item opens its chest bubble. OnDismiss empties Param
 * so the next opening starts clean.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page model; the collection is reused across openings and is never shrunk.
/// </summary>
public class PopPage_IAPInfoModel : AbstractMode
{
    private readonly Collection<BoxInfoItem> _privateIAPInfo;
    private readonly Property<string> _privateTitleProperty;
    private readonly IntProperty _privateRankLevelProperty;

    public PopPage_IAPInfoModel(AbstractPage basePage)
        : base(basePage)
    {
        _privateIAPInfo = new Collection<BoxInfoItem>();
        _privateTitleProperty = new Property<string>();
        _privateRankLevelProperty = new IntProperty();
    }

    public Collection<BoxInfoItem> IAPInfo { get { return _privateIAPInfo; } }

    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }
    public int RankLevel { get { return _privateRankLevelProperty.GetValue(); } set { _privateRankLevelProperty.SetValue(value); } }
}

public class PopPage_IAPInfo : AbstractPage<PopPage_IAPInfoModel>
{
    #region 自定义代码
    public override void OnBringIn()
    {
        // Only new items get the IconClick handler, so reopening never subscribes an item twice.
        for (int i = StandardModel.IAPInfo.Count; i < Param.Count; i++)
        {
            var temp = new BoxInfoItem();
            StandardModel.IAPInfo.Add(temp);
            temp.OnItemClick += IconClick;
        }
        Refresh();
    }

    public void Refresh()
    {
        // The player's league level comes from the current medal count looked up in the league
        // config.
        StandardModel.RankLevel = CfgDataCollection.GetLeagueCfgData(true).GetLevel(ProfileMgr.TankMedalProfile.GetMedal());
        int i = 0;
        // "BXLevel" does not get its own slot, so the collection sized to Param.Count has one
        // spare item, which the final loop hides. For example, {BX:3, BXLevel:2, Gold:100} gives
        // item0 SetUp("BX",3,2), then item1 for Gold, and item2 is hidden.
        foreach (var key in Param.Keys)
        {
            if (key == "BXLevel") continue;
            var item = StandardModel.IAPInfo.GetItem(i);
            item.Active = true;
            i++;
            if (key == "BX")
            {
                if (Param.ContainsKey("BXLevel"))
                {
                    // The casts unbox, so every value other than the key must be stored as an int.
                    item.SetUp(key, (int) Param[key], (int) Param["BXLevel"]);
                }
                else
                {
                    item.SetUp(key,(int)Param[key]);
                }
            }
            else
            {
                item.SetUp(key, (int) Param[key]);
            }
        }
        for (; i < StandardModel.IAPInfo.Count; i++)
        {
            var item = StandardModel.IAPInfo.GetItem(i);
            item.Active = false;
        }
    }

    public void IconClick(ItemContext itemContext)
    {
        var boxInfoItem = (BoxInfoItem) itemContext;
        // Only box entries open a bubble; other items ignore taps.
        if(boxInfoItem.IsBox == false)return;
        int boxId = boxInfoItem.BoxId;
        PageHepler.CallChestBubble(boxId, Direction.Top,boxInfoItem.leagueLevel,default(Vector2),Direction.Top);
    }
    public override void OnCreate()
    {
        
    }

    public override void OnDismiss()
    {
        Param.Clear();
    }
    #endregion
}
