/*
 * Confirmation popup for buying a chest, either a lucky gift or a daily selection offer. OnCreate
 * adds three Infobar rows once. OnRefresh reads Param "Index" or "DailyId" and fills the model's
 * chest, price, cost and league level from config or profile. It then computes the guaranteed
 * blueprint list and the gold, parts and blueprint info rows. OnTapPurchase uses Id to pick the
 * purchase workflow, and OnDismiss clears both Param keys so the next open starts from its own
 * key.
 */
using System;
using System.Collections.Generic;
using UIBinding;

public class PopPage_PurchaseLuckyGiftModel : AbstractMode
{
	private readonly IntProperty _privateChestIDProperty = new IntProperty();

	private BoolProperty _privateHasMoreProperty = new BoolProperty();

	private readonly Collection<DataItem> _privateBpItemList = new Collection<DataItem>();

	private readonly Property<string> _privateIconProperty = new Property<string>();

	private readonly FloatProperty _privateIconScaleProperty = new FloatProperty();

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privateCostIconProperty = new Property<string>();

	private readonly IntProperty _privatePriceProperty = new IntProperty();

	private readonly Property<string> _privateRankNameProperty = new Property<string>();

	private readonly BoolProperty _privateMoneyEnoughProperty = new BoolProperty();

	private readonly IntProperty _privateIdProperty = new IntProperty();

	private readonly Property<string> _privateBaseIconProperty = new Property<string>();

	private readonly BoolProperty _privateActiveBaseProperty = new BoolProperty();

	/// <summary>
	/// RefreshInfobar writes rows 0, 1 and 2 by index, so the page's OnCreate must have added them
	/// first.
	/// </summary>
	private readonly Collection<Infobar> _privateInfo = new Collection<Infobar>();

	/// <summary>
	/// Set by OnRefresh from either source. It drives the wallet check, the lack-resources warning
	/// and the lucky-gift analytics entry.
	/// </summary>
	public Cost cost;

	public int ChestID
	{
		get
		{
			return _privateChestIDProperty.GetValue();
		}
		set
		{
			_privateChestIDProperty.SetValue(value);
		}
	}

	public bool HasMore
	{
		get
		{
			return _privateHasMoreProperty.GetValue();
		}
		set
		{
			_privateHasMoreProperty.SetValue(value);
		}
	}

	public Collection<DataItem> BpItemList => _privateBpItemList;

	public string Icon
	{
		get
		{
			return _privateIconProperty.GetValue();
		}
		set
		{
			_privateIconProperty.SetValue(value);
		}
	}

	public float IconScale
	{
		get
		{
			return _privateIconScaleProperty.GetValue();
		}
		set
		{
			_privateIconScaleProperty.SetValue(value);
		}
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

	public string CostIcon
	{
		get
		{
			return _privateCostIconProperty.GetValue();
		}
		set
		{
			_privateCostIconProperty.SetValue(value);
		}
	}

	public int Price
	{
		get
		{
			return _privatePriceProperty.GetValue();
		}
		set
		{
			_privatePriceProperty.SetValue(value);
		}
	}

	public string RankName
	{
		get
		{
			return _privateRankNameProperty.GetValue();
		}
		set
		{
			_privateRankNameProperty.SetValue(value);
		}
	}

	public bool MoneyEnough
	{
		get
		{
			return _privateMoneyEnoughProperty.GetValue();
		}
		set
		{
			_privateMoneyEnoughProperty.SetValue(value);
		}
	}

	public int Id
	{
		get
		{
			return _privateIdProperty.GetValue();
		}
		set
		{
			_privateIdProperty.SetValue(value);
		}
	}

	public string BaseIcon
	{
		get
		{
			return _privateBaseIconProperty.GetValue();
		}
		set
		{
			_privateBaseIconProperty.SetValue(value);
		}
	}

	public bool ActiveBase
	{
		get
		{
			return _privateActiveBaseProperty.GetValue();
		}
		set
		{
			_privateActiveBaseProperty.SetValue(value);
		}
	}

	public Collection<Infobar> Info => _privateInfo;

	public PopPage_PurchaseLuckyGiftModel(AbstractPage basePage)
		: base(basePage)
	{
	}

	[DoNotToLua]
	private void OnTapPurchase()
	{
		// MoneyEnough is computed during OnRefresh, so it reflects the wallet as it was at the
		// last refresh, not at tap time.
		if (MoneyEnough)
		{
			// OnRefresh sets Id to 0 for the lucky-gift source and to the DailyId for a daily
			// selection, so Id alone selects the workflow.
			if (Id != 0)
			{
				PageHepler.Workflow_PurchaseDailySelection(Id);
			}
			else
			{
				PageHepler.Workflow_PurchaseLuckyGift(ChestID);
				int chestID = ChestID;
				// Only the lucky-gift path logs consumption here.
				GameAnalysis.Consume(chestID.ToString(), GameAnalysis.ConsumeType.购买幸运礼包, cost);
			}
		}
		else
		{
			PageHepler.WarnLackRes(cost.CostType, string.Empty, null);
		}
		// Closes the popup on every branch, including the not-enough-money warning.
		OnTapClose();
	}
}
public class PopPage_PurchaseLuckyGift : AbstractPage<PopPage_PurchaseLuckyGiftModel>
{
	private int index;

	public PopPage_PurchaseLuckyGift()
	{
	}

	[DoNotToLua]
	public override void OnCreate()
	{
		// Exactly three rows, one each for gold, parts and blueprints, matching the indices
		// RefreshInfobar uses.
		for (int i = 0; i < 3; i++)
		{
			base.StandardModel.Info.Add(new Infobar());
		}
	}

	public override void OnBringIn()
	{
	}

	public override void OnDismiss()
	{
		// Removing both keys keeps a later open from rerunning a stale source. If both stayed,
		// OnRefresh would run both branches and the DailyId values would win.
		if (Param.ContainsKey("Index"))
		{
			Param.Remove("Index");
		}
		if (Param.ContainsKey("DailyId"))
		{
			Param.Remove("DailyId");
		}
		base.OnDismiss();
	}

	[DoNotToLua]
	public override void OnRefresh()
	{
		// Stays 0 if Param holds neither key; that 0 then feeds the rank name and both reward
		// lookups.
		int level = 0;
		if (Param.ContainsKey("Index"))
		{
			// Parsed from the value's string form, so a boxed int or a numeric string both work.
			index = int.Parse(Param["Index"].ToString());
			LuckyGiftItem luckyGiftItem = CfgDataCollection.GetLuckyGiftCfgData(true).GetLuckyGiftItem(index);
			base.StandardModel.ChestID = luckyGiftItem.ChestId;
			base.StandardModel.Icon = UIDataUtils.GetStoreChestSpriteName(luckyGiftItem.Index);
			base.StandardModel.IconScale = 0.52f;
			base.StandardModel.Price = (int)luckyGiftItem.Price;
			base.StandardModel.CostIcon = luckyGiftItem.Currency;
			base.StandardModel.Title = LocalizeUtils.GetStoreChestName(luckyGiftItem.ChestId);
			base.StandardModel.cost = new Cost(CostType.ZS, (int)luckyGiftItem.Price);
			// Id 0 marks the lucky-gift source for OnTapPurchase.
			base.StandardModel.Id = 0;
			base.StandardModel.ActiveBase = true;
			base.StandardModel.BaseIcon = UIDataUtils.GetChestBase(luckyGiftItem.ChestId);
			// The league level comes from the player's current medal via the league config.
			level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(ProfileMgr.TankMedalProfile.GetMedal());
		}
		// Checked after Index, so when both keys exist this branch overwrites every field the
		// first one set.
		if (Param.ContainsKey("DailyId"))
		{
			// A direct cast, so the stored value must be a boxed int.
			int num = (int)Param["DailyId"];
			DailySelectionGoodsItem goodsItem = ProfileMgr.DailySelectionProfile.GetGoodsItem(num);
			int num2 = 1;
			// The chest id is the second ':'-separated part of k1, e.g. "a:7" gives 7; k1 must
			// contain a ':'.
			string[] array = goodsItem.k1.Split(':');
			// A second part that is not an integer falls back to 22.
			if (!int.TryParse(array[1], out num2))
			{
				num2 = 22;
			}
			base.StandardModel.ChestID = num2;
			base.StandardModel.Icon = UIDataUtils.GetBattleChestSpriteName(num2);
			base.StandardModel.IconScale = 1.8f;
			base.StandardModel.CostIcon = UIDataUtils.GetCurrencySprite(goodsItem.price.CostType);
			base.StandardModel.Price = goodsItem.price.Value;
			base.StandardModel.Title = LocalizeUtils.GetBattleChestName(num2);
			base.StandardModel.cost = goodsItem.price;
			base.StandardModel.Id = num;
			base.StandardModel.ActiveBase = false;
			// For daily offers the league level comes from k2 instead of the player's medal.
			level = Convert.ToInt32(goodsItem.k2);
		}
		base.StandardModel.RankName = LocalizeUtils.GetLeagueTitle(level);
		base.StandardModel.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(base.StandardModel.cost);
		// Keys are used as blueprint identifiers for name and icon lookup; values become the shown
		// counts.
		Dictionary<string, int> dictionary = CfgDataCollection.GetSupplyBoxCfgData(true).CalcAtLeastRewardBlueprint(base.StandardModel.ChestID, level);
		// HasMore is true only when at least one guaranteed blueprint entry exists.
		if (dictionary.Count <= 0)
		{
			base.StandardModel.HasMore = false;
		}
		else
		{
			base.StandardModel.HasMore = true;
		}
		// Runs before the blueprint list is rebuilt; the info rows depend only on chest and level.
		RefreshInfobar(base.StandardModel.ChestID, level);
		// The list only grows. It is padded up to the dictionary size but never trimmed, so rows
		// from an earlier, larger result remain.
		while (base.StandardModel.BpItemList.Count < dictionary.Count)
		{
			base.StandardModel.BpItemList.Add(new DataItem());
		}
		// Every count is reset first so that leftover rows beyond the current entries show 0.
		foreach (DataItem item in base.StandardModel.BpItemList.Items)
		{
			item.Num = 0;
		}
		// Fills from the end backwards: with 3 entries, the first lands at index 2, the second at
		// 1 and the third at 0.
		int num3 = dictionary.Count;
		foreach (KeyValuePair<string, int> item2 in dictionary)
		{
			DataItem item3 = base.StandardModel.BpItemList.GetItem(--num3);
			item3.Num = item2.Value;
			item3.Name = LanguageManager.GetValue(item2.Key);
			item3.Icon = UIDataUtils.GetRectBlueprintIcon(item2.Key);
		}
	}

	/// <summary>
	/// Row 0 shows the gold range, row 1 the metal range labelled Parts, and row 2 the blueprint
	/// count. Each row hides itself when its maximum or count is not positive.
	/// </summary>
	private void RefreshInfobar(int chestId, int leagueLevel)
	{
		IntValueRange rewardGoldAmountRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardGoldAmountRange(leagueLevel, chestId);
		IntValueRange rewardMetalAmountRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardMetalAmountRange(leagueLevel, chestId);
		int rewardBlueprintAmount = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardBlueprintAmount(leagueLevel, chestId);
		base.StandardModel.Info.GetItem(0).SetUp(rewardGoldAmountRange, LanguageManager.GetValue("Gold"), UIDataUtils.GetCurrencySprite(CostType.JB));
		base.StandardModel.Info.GetItem(1).SetUp(rewardMetalAmountRange, LanguageManager.GetValue("Parts"), UIDataUtils.GetCurrencySprite(CostType.LJ));
		base.StandardModel.Info.GetItem(2).SetUp(rewardBlueprintAmount, LanguageManager.GetValue("Blueprint"), UIDataUtils.GetRectBlueprintIcon(TankRarity.None));
	}
}
