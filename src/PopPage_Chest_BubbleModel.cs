/*
 * Supplies the bound data for a chest bubble: three reward rows and up to three blueprint slots.
 * SetUp takes a chest id and a league level and reads the gold range, metal range and blueprint
 * count from the league supply box config. It then fills the slots with the guaranteed blueprints.
 * BubbleType must be set before SetUp, because SetUp reads it to decide BpActive. DonationBubble
 * is only held here and is assigned from outside.
 */
using UIBinding;

public class PopPage_Chest_BubbleModel : AbstractMode
{
    private readonly Collection<Infobar> _privateInfo;
    private readonly Collection<DataItem> _privateBlueprintItem;
    private readonly BoolProperty _privateBpActiveProperty;
    private readonly IntProperty _privateBubbleTypeProperty;
    private DonationBubble _privateDonationBubble;

    public PopPage_Chest_BubbleModel(AbstractPage basePage)
        : base(basePage)
    {
        _privateInfo = new Collection<Infobar>();
        _privateBlueprintItem = new Collection<DataItem>();
        _privateBpActiveProperty = new BoolProperty();
        _privateBubbleTypeProperty = new IntProperty();
        // The three Info rows and three blueprint slots are created once, and SetUp writes into
        // them by index instead of adding items.
        for (var index = 0; index < 3; index++)
        {
            Info.Add(new Infobar());
        }
        for (var index = 0; index < 3; index++)
        {
            BlueprintItem.Add(new DataItem());
        }
    }

    public Collection<Infobar> Info
    {
        get
        {
            return _privateInfo;
        }
    }

    public Collection<DataItem> BlueprintItem
    {
        get
        {
            return _privateBlueprintItem;
        }
    }

    public bool BpActive
    {
        get
        {
            return _privateBpActiveProperty.GetValue();
        }
        set
        {
            _privateBpActiveProperty.SetValue(value);
        }
    }

    public int BubbleType
    {
        get
        {
            return _privateBubbleTypeProperty.GetValue();
        }
        set
        {
            _privateBubbleTypeProperty.SetValue(value);
        }
    }

    public DonationBubble DonationBubble
    {
        get
        {
            return _privateDonationBubble;
        }
        set
        {
            _privateDonationBubble = value;
        }
    }

    public void SetUp(int chestId, int leagueLevel)
    {
        var goldRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardGoldAmountRange(leagueLevel, chestId);
        var metalRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardMetalAmountRange(leagueLevel, chestId);
        var blueprintNum = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardBlueprintAmount(leagueLevel, chestId);
        Info.GetItem(0).SetUp(goldRange, string.Empty, UIDataUtils.GetCurrencySprite(CostType.JB), null);
        Info.GetItem(1).SetUp(metalRange, string.Empty, UIDataUtils.GetCurrencySprite(CostType.LJ), null);
        Info.GetItem(2).SetUp(blueprintNum, string.Empty, UIDataUtils.GetRectBlueprintIcon(TankRarity.None), null);
        var index2NumPair = CfgDataCollection.GetSupplyBoxCfgData(true).CalcAtLeastRewardBlueprint(chestId, leagueLevel);
        var num = index2NumPair.Count;
        // Blueprint slots are shown only when at least one guaranteed blueprint exists and
        // BubbleType is 1.
        BpActive = num > 0 && BubbleType == 1;
        // Each count is reset first, so slots this chest does not use show 0 instead of the
        // previous chest's numbers.
        foreach (var item in BlueprintItem.Items)
        {
            item.Num = 0;
        }
        // Slots are filled backwards from num - 1. With two pairs, the first goes to slot 1, the
        // second to slot 0, and slot 2 keeps its zero count.
        var i = num;
        foreach (var pair in index2NumPair)
        {
            var dataItem = BlueprintItem.GetItem(--i);
            dataItem.Num = pair.Value;
            dataItem.Name = LanguageManager.GetValue(pair.Key);
            dataItem.Icon = UIDataUtils.GetRectBlueprintIcon(pair.Key);
        }
    }
}
