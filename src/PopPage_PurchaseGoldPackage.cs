/*
 * Confirmation popup for buying a gold package. When the page is brought in, it copies a GoldItem
 * passed in Param under "Obj" into the model's bound properties. The model's purchase handler
 * checks the wallet against the floored price. If the player can pay, it sends the request by
 * Index and logs the consumption; otherwise it warns of the missing resource. The popup closes in
 * both cases.
 */
using UIBinding;
using UnityEngine;

public class PopPage_PurchaseGoldPackageModel : AbstractMode
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly FloatProperty _privatePriceProperty = new FloatProperty();

	private readonly IntProperty _privateGoldAmountProperty = new IntProperty();

	private readonly Property<string> _privateCurrencyProperty = new Property<string>();

	private readonly Property<string> _privateIconProperty = new Property<string>();

	private readonly IntProperty _privateIndexProperty = new IntProperty();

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

	public float Price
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

	public int GoldAmount
	{
		get
		{
			return _privateGoldAmountProperty.GetValue();
		}
		set
		{
			_privateGoldAmountProperty.SetValue(value);
		}
	}

	public string Currency
	{
		get
		{
			return _privateCurrencyProperty.GetValue();
		}
		set
		{
			_privateCurrencyProperty.SetValue(value);
		}
	}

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

	public int Index
	{
		get
		{
			return _privateIndexProperty.GetValue();
		}
		set
		{
			_privateIndexProperty.SetValue(value);
		}
	}

	public PopPage_PurchaseGoldPackageModel(AbstractPage basePage)
		: base(basePage)
	{
	}

	[DoNotToLua]
	private void OnTapPurchase()
	{
		// Price is a float and is floored for the affordability check, so a price of 9.9 is
		// checked as 9.
		if (ProfileMgr.PlayerWallet.IsMoneyEnough(CostType.ZS, Mathf.FloorToInt(Price)))
		{
			// Only the package Index is sent with the request.
			MonoSingleton<Server>.Inst.HandRequest("PurchaseGold", Index);
			int index = Index;
			// Analytics is keyed by the index as a string and records Price cast with (int), which
			// truncates toward zero.
			GameAnalysis.Consume(index.ToString(), GameAnalysis.ConsumeType.购买金币包, new Cost
			{
				CostType = CostType.ZS,
				Value = (int)Price
			});
		}
		else
		{
			PageHepler.WarnLackRes(CostType.ZS, "Store_DiscountPage", null);
		}
		// Runs after both branches, so the popup closes whether or not the purchase went ahead.
		OnTapClose();
	}
}
public class PopPage_PurchaseGoldPackage : AbstractPage<PopPage_PurchaseGoldPackageModel>
{
	public PopPage_PurchaseGoldPackage()
	{
	}

	public override void OnBringIn()
	{
		// Expects Param["Obj"] to hold a GoldItem; with any other value the as-cast yields null
		// and the following line throws.
		GoldItem goldItem = Param["Obj"] as GoldItem;
		base.StandardModel.GoldAmount = goldItem.GoldAmount;
		base.StandardModel.Currency = goldItem.Currency;
		base.StandardModel.Icon = goldItem.Icon;
		base.StandardModel.Index = goldItem.Index;
		base.StandardModel.Price = goldItem.Price;
		base.StandardModel.Title = goldItem.Title;
	}

	[DoNotToLua]
	public override void OnCreate()
	{
	}
}
