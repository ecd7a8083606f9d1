
/// <summary>
/// Shows a confirmation popup for buying a paint coat for the garage's current tank. On bring-in it
/// reads a coat id and a goods index from the page parameters, works out the price and duration,
/// writes the prompt text, and re-renders the remaining time every second. Confirming buys the
/// coat, records the spend with GameAnalysis, makes the coat the tank's active one and hides the
/// page. Dismissing stops the timer and clears both parameters. OnCreate must run first, because it
/// supplies the profile and config that the other methods read.
/// </summary>
public class PopPage_PaintingConfirm : AbstractPage
{
	private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateMessageProperty = new UIBinding.Property<string>();

	private int tankId;

	private int coatId;

	private int goodIndex;

	private Cost cost;

	private string timeToBuy;

	private ICoatProfile coatProfile;

	private ICoatCfgData coatCfg;

	private CoatCfgInfo coatInfo;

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

	public string Message
	{
		get
		{
			return _privateMessageProperty.GetValue();
		}
		set
		{
			_privateMessageProperty.SetValue(value);
		}
	}

	private void Refresh()
	{
		coatInfo = coatCfg.GetCoatCfgInfo(coatId);
		// A goodIndex equal to goodsList.Count, one past the last timed item, selects the
		// permanent purchase. Any other value indexes a timed item.
		if (goodIndex == coatInfo.goodsList.Count)
		{
			cost = coatInfo.GetRealPermanentPrice(tankId);
			timeToBuy = LanguageManager.GetValue("Forever");
		}
		else
		{
			CoatCfgInfo.CoatGoodsItem coatGoodsItem = coatInfo.goodsList[goodIndex];
			int realPrice = coatGoodsItem.GetRealPrice(tankId);
			cost = new Cost
			{
				CostType = coatInfo.commonPriceType,
				Value = realPrice
			};
			// sustain is divided by 86400 to get days. For example, 604800 gives "7" followed by
			// the localized day suffix.
			timeToBuy = $"{(float)coatGoodsItem.sustain / 86400f}{LanguageManager.GetValue("d")}";
		}
		string paintingName = LocalizeUtils.GetPaintingName(coatId);
		// A coat that is not yet available shows the plain price prompt. An available one shows
		// its remaining time and the duration this purchase adds.
		if (!coatProfile.IsCoatAvailable(tankId, coatId))
		{
			Message = LanguageManager.GetValue("BuyPainting2d", cost.Value, paintingName, timeToBuy, LocalizeUtils.GetCostName(cost.CostType));
			return;
		}
		string tankName = LocalizeUtils.GetTankName(tankId);
		string time = TimeFormatter.FormatTime(coatProfile.GetCoatLeftTime(tankId, coatId), TimeFormatter.TimeUnitType.t1);
		Message = LanguageManager.GetValue("BuyPaintingMore", tankName, paintingName, time, timeToBuy);
	}

	private void RefreshPerSec()
	{
		double coatLeftTime = coatProfile.GetCoatLeftTime(tankId, coatId);
		string paintingName = LocalizeUtils.GetPaintingName(coatId);
		// When no time remains, Message keeps whatever Refresh last set, such as the price prompt.
		if (coatLeftTime > 0.0)
		{
			string tankName = LocalizeUtils.GetTankName(tankId);
			string time = TimeFormatter.FormatTime(coatLeftTime, TimeFormatter.TimeUnitType.t1);
			Message = LanguageManager.GetValue("BuyPaintingMore", tankName, paintingName, time, timeToBuy);
		}
	}

	private void PurchaseCoat()
	{
		// Uses the same branch rule as Refresh and relies on the coatInfo that Refresh loaded.
		if (goodIndex == coatInfo.goodsList.Count)
		{
			coatProfile.PurchaseCoatPermanent(tankId, coatId);
			GameAnalysis.Consume(string.Concat(tankId, "-", coatId), GameAnalysis.ConsumeType.购买永久涂装, cost);
		}
		else
		{
			coatProfile.PurchaseCoatCommon(tankId, coatId, goodIndex);
			GameAnalysis.Consume(string.Concat(tankId, "-", coatId, "-", goodIndex), GameAnalysis.ConsumeType.购买限时涂装, cost);
		}
		coatProfile.SetTankActiveCoat(tankId, coatId);
		Hide();
	}

	public override void OnCreate()
	{
		coatProfile = ProfileMgr.CoatProfile;
		coatCfg = CfgDataCollection.GetCoatCfgData(true);
		Title = LanguageManager.GetValue("ConsumeConfirm");
	}

	public override void OnBringIn()
	{
		tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
		// Without both keys, the fields keep their previous values and no timer starts.
		if (base.Param.ContainsKey("coatId") && base.Param.ContainsKey("goodIndex"))
		{
			coatId = (int)base.Param["coatId"];
			goodIndex = (int)base.Param["goodIndex"];
			Refresh();
			InvokeRepeating("RefreshPerSec", 0f, 1f);
		}
	}

	public override void OnDismiss()
	{
		// Stops the per-second RefreshPerSec started in OnBringIn.
		base.CancelInvoke();
		// Removing the keys means a later bring-in without fresh parameters skips the refresh.
		if (base.Param.ContainsKey("coatId"))
		{
			base.Param.Remove("coatId");
		}
		if (base.Param.ContainsKey("goodIndex"))
		{
			base.Param.Remove("goodIndex");
		}
		base.OnDismiss();
	}

	public void OnTapClose()
	{
		Hide();
	}

	public void OnTapConfirm()
	{
		PurchaseCoat();
	}
}
