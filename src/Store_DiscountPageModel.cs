/*
 * Defines the bindable entries for a store page (diamond packs, daily selection slots and gold
 * packs) and the page model that holds lists of them. Each entry keeps its values in UIBinding
 * property objects built in its constructor, and its public properties read and write those
 * objects. Each entry overrides Click to start an in-app purchase, show a coloured notice through
 * TipsMar, or open a purchase pop-up through PageMgr. The model owns three collections and a
 * free-visibility flag. Each of its public members first checks a static XLua DelegateBridge and,
 * when one is set, calls that instead of its own body.
 */
using System;
using System.Linq;
using UnityEngine;
using XLua;
using UIBinding;

/// <summary>
/// Bindable diamond pack entry; each property wraps a UIBinding property so setting it can update
/// bound widgets.
/// </summary>
public class IapItem : UIBinding.ItemContext
{
	/// <summary>
	/// Backing binding objects, one per public property below; they are readonly and assigned only
	/// in the constructor, so getters and setters never find them null.
	/// </summary>
	private readonly UIBinding.IntProperty _privateIdProperty;
	private readonly UIBinding.Property<string> _privateTitleProperty;
	private readonly UIBinding.Property<string> _privatePriceProperty;
	private readonly UIBinding.IntProperty _privateIndexProperty;
	private readonly UIBinding.Property<string> _privateProductIdProperty;
	private readonly UIBinding.FloatProperty _privatePrice_CNProperty;
	private readonly UIBinding.FloatProperty _privateScaleProperty;
	private readonly UIBinding.Property<string> _privateIconProperty;
	private readonly UIBinding.IntProperty _privateNumProperty;
	private readonly UIBinding.IntProperty _privateIsFirstProperty;
	private readonly UIBinding.IntProperty _privateFRNumProperty;

	/// <summary>
	/// Every getter and setter goes straight to the matching object created here, so each of them
	/// must exist before the item is read, written or bound.
	/// </summary>
	public IapItem()
	{
		this._privateIdProperty = new UIBinding.IntProperty();
		this._privateTitleProperty = new UIBinding.Property<string>();
		this._privatePriceProperty = new UIBinding.Property<string>();
		this._privateIndexProperty = new UIBinding.IntProperty();
		this._privateProductIdProperty = new UIBinding.Property<string>();
		this._privatePrice_CNProperty = new UIBinding.FloatProperty();
		this._privateScaleProperty = new UIBinding.FloatProperty();
		this._privateIconProperty = new UIBinding.Property<string>();
		this._privateNumProperty = new UIBinding.IntProperty();
		this._privateIsFirstProperty = new UIBinding.IntProperty();
		this._privateFRNumProperty = new UIBinding.IntProperty();
	}

	public int Id
	{
		get
		{
			return this._privateIdProperty.GetValue();
		}
		set
		{
			this._privateIdProperty.SetValue(value);
		}
	}

	public string Title
	{
		get
		{
			return this._privateTitleProperty.GetValue();
		}
		set
		{
			this._privateTitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Price is a display string while Price_CN below is a float; nothing in this class keeps the
	/// two in step.
	/// </summary>
	public string Price
	{
		get
		{
			return this._privatePriceProperty.GetValue();
		}
		set
		{
			this._privatePriceProperty.SetValue(value);
		}
	}

	public int Index
	{
		get
		{
			return this._privateIndexProperty.GetValue();
		}
		set
		{
			this._privateIndexProperty.SetValue(value);
		}
	}

	public string ProductId
	{
		get
		{
			return this._privateProductIdProperty.GetValue();
		}
		set
		{
			this._privateProductIdProperty.SetValue(value);
		}
	}

	public float Price_CN
	{
		get
		{
			return this._privatePrice_CNProperty.GetValue();
		}
		set
		{
			this._privatePrice_CNProperty.SetValue(value);
		}
	}

	public float Scale
	{
		get
		{
			return this._privateScaleProperty.GetValue();
		}
		set
		{
			this._privateScaleProperty.SetValue(value);
		}
	}

	public string Icon
	{
		get
		{
			return this._privateIconProperty.GetValue();
		}
		set
		{
			this._privateIconProperty.SetValue(value);
		}
	}

	public int Num
	{
		get
		{
			return this._privateNumProperty.GetValue();
		}
		set
		{
			this._privateNumProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Held as an int rather than a bool, so the binding layer receives whatever number the caller
	/// sets; Click does not read it.
	/// </summary>
	public int IsFirst
	{
		get
		{
			return this._privateIsFirstProperty.GetValue();
		}
		set
		{
			this._privateIsFirstProperty.SetValue(value);
		}
	}

	public int FRNum
	{
		get
		{
			return this._privateFRNumProperty.GetValue();
		}
		set
		{
			this._privateFRNumProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Buys one unit of this product by ProductId; nothing here checks first-purchase state or
	/// price.
	/// </summary>
	public override void Click()
	{
		// ProductId is passed exactly as it was last set, with a fixed quantity of 1; a null or
		// empty id reaches PurchaseProduct unchanged.
		Singleton<IAPManager>.Inst.PurchaseProduct(this.ProductId, 1);
	}
}

/// <summary>
/// Bindable daily selection slot; Click turns the slot state into a notice or a purchase pop-up.
/// </summary>
public class DailySelectionItem : UIBinding.ItemContext
{
	/// <summary>
	/// The numeric values 1 and 3 are the same numbers Click compares IsLock against, but Click
	/// tests the raw int and never converts to this enum.
	/// </summary>
	public enum ItemState
	{
		NotPurchase = 1,
		Locked = 2,
		Unlock = 3
	}

	/// <summary>
	/// Backing binding objects for the slot; like IapItem, each is created once in the constructor
	/// and never replaced.
	/// </summary>
	private readonly UIBinding.IntProperty _privateIdProperty;
	private readonly UIBinding.Property<string> _privateTitleProperty;
	private readonly UIBinding.FloatProperty _privatePriceProperty;
	private readonly UIBinding.BoolProperty _privateCanShowProperty;
	private readonly UIBinding.IntProperty _privateIsLockProperty;
	private readonly UIBinding.Property<string> _privateBlueprintBgProperty;
	private readonly UIBinding.BoolProperty _privateIsBlueprintProperty;
	private readonly UIBinding.Property<string> _privateIconProperty;
	private readonly UIBinding.IntProperty _privateAmountProperty;
	private readonly UIBinding.BoolProperty _privateIsFreeProperty;
	private readonly UIBinding.Property<string> _privateCurrencyProperty;
	private readonly UIBinding.Property<string> _privateSubTitleProperty;
	private readonly UIBinding.FloatProperty _privateIconScaleProperty;
	private readonly UIBinding.IntProperty _privateUnlockLevelProperty;
	private readonly UIBinding.Property<string> _privateLockOrNoGoodsTipsProperty;
	private readonly UIBinding.ColorProperty _privateSubTitleColorProperty;
	private readonly UIBinding.BoolProperty _privateGaryColorProperty;
	private readonly UIBinding.BoolProperty _privateIsBuyProperty;
	private readonly UIBinding.Property<string> _privateIsPurchaseProperty;
	private readonly UIBinding.BoolProperty _privateIsBoxProperty;

	/// <summary>
	/// Creates all twenty binding objects; Click reads IsBox, IsBuy, IsFree, IsLock, IsBlueprint
	/// and Id, so those must exist before any click.
	/// </summary>
	public DailySelectionItem()
	{
		this._privateIdProperty = new UIBinding.IntProperty();
		this._privateTitleProperty = new UIBinding.Property<string>();
		this._privatePriceProperty = new UIBinding.FloatProperty();
		this._privateCanShowProperty = new UIBinding.BoolProperty();
		this._privateIsLockProperty = new UIBinding.IntProperty();
		this._privateBlueprintBgProperty = new UIBinding.Property<string>();
		this._privateIsBlueprintProperty = new UIBinding.BoolProperty();
		this._privateIconProperty = new UIBinding.Property<string>();
		this._privateAmountProperty = new UIBinding.IntProperty();
		this._privateIsFreeProperty = new UIBinding.BoolProperty();
		this._privateCurrencyProperty = new UIBinding.Property<string>();
		this._privateSubTitleProperty = new UIBinding.Property<string>();
		this._privateIconScaleProperty = new UIBinding.FloatProperty();
		this._privateUnlockLevelProperty = new UIBinding.IntProperty();
		this._privateLockOrNoGoodsTipsProperty = new UIBinding.Property<string>();
		this._privateSubTitleColorProperty = new UIBinding.ColorProperty();
		this._privateGaryColorProperty = new UIBinding.BoolProperty();
		this._privateIsBuyProperty = new UIBinding.BoolProperty();
		this._privateIsPurchaseProperty = new UIBinding.Property<string>();
		this._privateIsBoxProperty = new UIBinding.BoolProperty();
	}

	public int Id
	{
		get
		{
			return this._privateIdProperty.GetValue();
		}
		set
		{
			this._privateIdProperty.SetValue(value);
		}
	}

	public string Title
	{
		get
		{
			return this._privateTitleProperty.GetValue();
		}
		set
		{
			this._privateTitleProperty.SetValue(value);
		}
	}

	public float Price
	{
		get
		{
			return this._privatePriceProperty.GetValue();
		}
		set
		{
			this._privatePriceProperty.SetValue(value);
		}
	}

	public bool CanShow
	{
		get
		{
			return this._privateCanShowProperty.GetValue();
		}
		set
		{
			this._privateCanShowProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Kept as a plain int; Click acts on 1 and 3 only, and any other value, including the default
	/// 0, makes a non-box click do nothing.
	/// </summary>
	public int IsLock
	{
		get
		{
			return this._privateIsLockProperty.GetValue();
		}
		set
		{
			this._privateIsLockProperty.SetValue(value);
		}
	}

	public string BlueprintBg
	{
		get
		{
			return this._privateBlueprintBgProperty.GetValue();
		}
		set
		{
			this._privateBlueprintBgProperty.SetValue(value);
		}
	}

	public bool IsBlueprint
	{
		get
		{
			return this._privateIsBlueprintProperty.GetValue();
		}
		set
		{
			this._privateIsBlueprintProperty.SetValue(value);
		}
	}

	public string Icon
	{
		get
		{
			return this._privateIconProperty.GetValue();
		}
		set
		{
			this._privateIconProperty.SetValue(value);
		}
	}

	public int Amount
	{
		get
		{
			return this._privateAmountProperty.GetValue();
		}
		set
		{
			this._privateAmountProperty.SetValue(value);
		}
	}

	public bool IsFree
	{
		get
		{
			return this._privateIsFreeProperty.GetValue();
		}
		set
		{
			this._privateIsFreeProperty.SetValue(value);
		}
	}

	public string Currency
	{
		get
		{
			return this._privateCurrencyProperty.GetValue();
		}
		set
		{
			this._privateCurrencyProperty.SetValue(value);
		}
	}

	public string SubTitle
	{
		get
		{
			return this._privateSubTitleProperty.GetValue();
		}
		set
		{
			this._privateSubTitleProperty.SetValue(value);
		}
	}

	public float IconScale
	{
		get
		{
			return this._privateIconScaleProperty.GetValue();
		}
		set
		{
			this._privateIconScaleProperty.SetValue(value);
		}
	}

	public int UnlockLevel
	{
		get
		{
			return this._privateUnlockLevelProperty.GetValue();
		}
		set
		{
			this._privateUnlockLevelProperty.SetValue(value);
		}
	}

	public string LockOrNoGoodsTips
	{
		get
		{
			return this._privateLockOrNoGoodsTipsProperty.GetValue();
		}
		set
		{
			this._privateLockOrNoGoodsTipsProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Uses a ColorProperty holding a UnityEngine Color, unlike the Color32 values Click passes to
	/// TipsMar.
	/// </summary>
	public Color SubTitleColor
	{
		get
		{
			return this._privateSubTitleColorProperty.GetValue();
		}
		set
		{
			this._privateSubTitleColorProperty.SetValue(value);
		}
	}

	public bool GaryColor
	{
		get
		{
			return this._privateGaryColorProperty.GetValue();
		}
		set
		{
			this._privateGaryColorProperty.SetValue(value);
		}
	}

	public bool IsBuy
	{
		get
		{
			return this._privateIsBuyProperty.GetValue();
		}
		set
		{
			this._privateIsBuyProperty.SetValue(value);
		}
	}

	/// <summary>
	/// A string that is separate from the bool IsBuy; Click reads IsBuy and the profile's
	/// isPurchased, never this value.
	/// </summary>
	public string IsPurchase
	{
		get
		{
			return this._privateIsPurchaseProperty.GetValue();
		}
		set
		{
			this._privateIsPurchaseProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Chooses which half of Click runs; when true, IsLock and the daily selection profile are not
	/// consulted at all.
	/// </summary>
	public bool IsBox
	{
		get
		{
			return this._privateIsBoxProperty.GetValue();
		}
		set
		{
			this._privateIsBoxProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Box items rely only on IsBuy; other items ask the daily selection profile whether the slot
	/// was bought.
	/// </summary>
	public override void Click()
	{
		// Example: IsBox true, IsBuy false, Id 4 opens PopPage_PurchaseLuckyGift with DailyId 4;
		// with IsBuy true it only shows a notice.
		bool isBox = this.IsBox;
		if (isBox)
		{
			bool isBuy = this.IsBuy;
			if (isBuy)
			{
				bool isFree = this.IsFree;
				if (isFree)
				{
					// The same red notice color is used for both messages; IsFree only decides
					// whether the text says received or purchased.
					MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsReceive"), new Color32(241, 85, 76, byte.MaxValue));
				}
				else
				{
					// Same colour as the received notice above, so only the localized text tells
					// the two apart.
					MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), new Color32(241, 85, 76, byte.MaxValue));
				}
			}
			else
			{
				// An unbought box opens the lucky gift pop-up keyed by this item's Id.
				PageMgr.ShowPopPage("PopPage_PurchaseLuckyGift", PageParam.Hash("DailyId", this.Id));
			}
		}
		else
		{
			// IsLock 1 means the slot can be acted on and 3 brings up the come back tomorrow
			// notice; any other value does nothing on click.
			bool flag = this.IsLock == 1;
			// A non-box slot with IsLock 1 reaches the profile lookup, so the slot Id must be a
			// key GetGoodsItem knows.
			if (flag)
			{
				// GetGoodsItem's result is dereferenced here without a null check, although the
				// blueprint branch below does check it.
				bool isPurchased = ProfileMgr.DailySelectionProfile.GetGoodsItem(this.Id).isPurchased;
				// The bought state comes from the profile, not from this item's IsBuy, so a stale
				// IsBuy does not affect non-box slots.
				if (isPurchased)
				{
					bool isFree2 = this.IsFree;
					if (isFree2)
					{
						// Same received or purchased choice as in the box branch, keyed on IsFree.
						MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsReceive"), new Color32(241, 85, 76, byte.MaxValue));
					}
					else
					{
						MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), new Color32(241, 85, 76, byte.MaxValue));
					}
				}
				else
				{
					// Non-blueprint slots skip the tank checks and fall through to the purchase
					// pop-up.
					bool isBlueprint = this.IsBlueprint;
					if (isBlueprint)
					{
						// Looks the goods item up a second time by the same Id, now keeping the
						// reference so k2 can be read.
						DailySelectionGoodsItem goodsItem = ProfileMgr.DailySelectionProfile.GetGoodsItem(this.Id);
						bool flag2 = goodsItem != null;
						if (flag2)
						{
							// k2 is turned into a string and parsed, so it must hold a whole tank
							// id or int.Parse throws.
							int num = int.Parse(goodsItem.k2.ToString());
							// The rarity is looked up before either check, because the blueprint
							// limit below depends on it.
							TankRarity tankRarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(num);
							// A tank already at full level stops here with a white notice, and the
							// return also skips the purchase pop-up.
							bool flag3 = ProfileMgr.TankLevelProfile.IsLevelFull(num);
							if (flag3)
							{
								MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("AlreadyMaxLevel"), Color.white);
								return;
							}
							// Blueprints are refused once the blueprints already owned would raise
							// the tank to the rarity's max level, since more could not be used.
							bool flag4 = ProfileMgr.TankLevelProfile.GetTankUpgradeToLevelWithOwnedBp(num) >= CfgDataCollection.GetTankBlueprintCfgData(true).GetMaxLevel(tankRarity);
							// Example: if owned blueprints would take the tank to level 10 and the
							// rarity's max is 10, the check is true, so the notice shows and no
							// pop-up opens.
							if (flag4)
							{
								MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("MaxStackFull"), Color.white);
								return;
							}
						}
					}
					// Reached both for non-blueprint slots and for blueprint slots that pass the
					// level checks or have no goods item.
					PageMgr.ShowPopPage("PopPage_PurchaseDailySelection", PageParam.Hash("Slot", this.Id));
				}
			}
			else
			{
				// Example: IsLock 2 matches neither branch, so the click gives no feedback at all.
				bool flag5 = this.IsLock == 3;
				if (flag5)
				{
					MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CheckTomorrow"), Color.white);
				}
			}
		}
	}
}

/// <summary>
/// Bindable gold pack entry; clicking passes the item itself to the purchase pop-up, so the pop-up
/// reads these fields directly.
/// </summary>
public class GoldItem : UIBinding.ItemContext
{
	/// <summary>
	/// Backing binding objects for a gold pack, created once in the constructor.
	/// </summary>
	private readonly UIBinding.Property<string> _privateTitleProperty;
	private readonly UIBinding.FloatProperty _privatePriceProperty;
	private readonly UIBinding.IntProperty _privateGoldAmountProperty;
	private readonly UIBinding.Property<string> _privateCurrencyProperty;
	private readonly UIBinding.Property<string> _privateGoodsProperty;
	private readonly UIBinding.IntProperty _privateIndexProperty;
	private readonly UIBinding.Property<string> _privateIconProperty;

	public GoldItem()
	{
		this._privateTitleProperty = new UIBinding.Property<string>();
		this._privatePriceProperty = new UIBinding.FloatProperty();
		this._privateGoldAmountProperty = new UIBinding.IntProperty();
		this._privateCurrencyProperty = new UIBinding.Property<string>();
		this._privateGoodsProperty = new UIBinding.Property<string>();
		this._privateIndexProperty = new UIBinding.IntProperty();
		this._privateIconProperty = new UIBinding.Property<string>();
	}

	public string Title
	{
		get
		{
			return this._privateTitleProperty.GetValue();
		}
		set
		{
			this._privateTitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// A float, whereas IapItem.Price is a string; the same name holds a different type in each
	/// item class.
	/// </summary>
	public float Price
	{
		get
		{
			return this._privatePriceProperty.GetValue();
		}
		set
		{
			this._privatePriceProperty.SetValue(value);
		}
	}

	public int GoldAmount
	{
		get
		{
			return this._privateGoldAmountProperty.GetValue();
		}
		set
		{
			this._privateGoldAmountProperty.SetValue(value);
		}
	}

	public string Currency
	{
		get
		{
			return this._privateCurrencyProperty.GetValue();
		}
		set
		{
			this._privateCurrencyProperty.SetValue(value);
		}
	}

	public string Goods
	{
		get
		{
			return this._privateGoodsProperty.GetValue();
		}
		set
		{
			this._privateGoodsProperty.SetValue(value);
		}
	}

	public int Index
	{
		get
		{
			return this._privateIndexProperty.GetValue();
		}
		set
		{
			this._privateIndexProperty.SetValue(value);
		}
	}

	public string Icon
	{
		get
		{
			return this._privateIconProperty.GetValue();
		}
		set
		{
			this._privateIconProperty.SetValue(value);
		}
	}

	public override string ToString()
	{
		// Lists every bound field for logging; Price is formatted with the current culture.
		return string.Format("[GoldItem: Title={0}, Price={1}, GoldAmount={2}, Currency={3}, Goods={4}, Index={5}, Icon={6}]", new object[]
		{
			this.Title,
			this.Price,
			this.GoldAmount,
			this.Currency,
			this.Goods,
			this.Index,
			this.Icon
		});
	}

	/// <summary>
	/// The pop-up gets the item object itself under the key Obj rather than separate fields, so it
	/// depends on every property of this class.
	/// </summary>
	public override void Click()
	{
		PageMgr.ShowPopPage("PopPage_PurchaseGoldPackage", PageParam.Hash("Obj", this));
	}
}

/// <summary>
/// Model behind the discount store page; the collections are created once in the constructor and
/// only handed out by reference.
/// </summary>
public class Store_DiscountPageModel : AbstractMode
{
	/// <summary>
	/// Created once in the constructor; the getters below hand out these instances unless a bridge
	/// returns something else.
	/// </summary>
	private readonly UIBinding.Collection<IapItem> _privateStoreDiamondList;
	private readonly UIBinding.Collection<DailySelectionItem> _privateDailySelectionList;
	private readonly UIBinding.Collection<GoldItem> _privateGoldList;
	private readonly UIBinding.BoolProperty _privateFreeVisibleProperty;
	/// <summary>
	/// Static bridge slots shared by every instance; each stays null until set from outside, and
	/// while null the matching member runs its own C# body.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_get_StoreDiamondList;
	private static DelegateBridge __Hotfix0_get_DailySelectionList;
	private static DelegateBridge __Hotfix0_get_GoldList;
	private static DelegateBridge __Hotfix0_get_FreeVisible;
	private static DelegateBridge __Hotfix0_set_FreeVisible;
	private static DelegateBridge __Hotfix0_ClickFree;

	/// <summary>
	/// Fields are created before the hotfix check so a replacement constructor still finds them set
	/// up.
	/// </summary>
	public Store_DiscountPageModel(AbstractPage basePage) : base(basePage)
	{
		this._privateStoreDiamondList = new UIBinding.Collection<IapItem>();
		this._privateDailySelectionList = new UIBinding.Collection<DailySelectionItem>();
		this._privateGoldList = new UIBinding.Collection<GoldItem>();
		this._privateFreeVisibleProperty = new UIBinding.BoolProperty();
		// The bridge runs after the base constructor and the field setup, and its return value, if
		// any, is not used.
		DelegateBridge hotfix = _c__Hotfix0_ctor;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp17(this, basePage);
		}
	}

	/// <summary>
	/// With a bridge set, the caller gets whatever the bridge returns, which need not be the
	/// collection held in the private field.
	/// </summary>
	public UIBinding.Collection<IapItem> StoreDiamondList
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_StoreDiamondList;
			bool flag = hotfix != null;
			UIBinding.Collection<IapItem> result;
			if (flag)
			{
				result = hotfix.__Gen_Delegate_Imp364(this);
			}
			else
			{
				result = this._privateStoreDiamondList;
			}
			return result;
		}
	}

	public UIBinding.Collection<DailySelectionItem> DailySelectionList
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_DailySelectionList;
			bool flag = hotfix != null;
			UIBinding.Collection<DailySelectionItem> result;
			if (flag)
			{
				result = hotfix.__Gen_Delegate_Imp367(this);
			}
			else
			{
				result = this._privateDailySelectionList;
			}
			return result;
		}
	}

	public UIBinding.Collection<GoldItem> GoldList
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_GoldList;
			bool flag = hotfix != null;
			UIBinding.Collection<GoldItem> result;
			if (flag)
			{
				result = hotfix.__Gen_Delegate_Imp368(this);
			}
			else
			{
				result = this._privateGoldList;
			}
			return result;
		}
	}

	/// <summary>
	/// Getter and setter have separate bridges, so one can be replaced without the other.
	/// </summary>
	public bool FreeVisible
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_FreeVisible;
			bool flag = hotfix != null;
			bool result;
			if (flag)
			{
				result = hotfix.__Gen_Delegate_Imp22(this);
			}
			else
			{
				result = this._privateFreeVisibleProperty.GetValue();
			}
			return result;
		}
		set
		{
			// When this bridge is set, the binding property is only written if the bridge writes
			// it itself, so the fallback getter may still see the old value.
			DelegateBridge hotfix = __Hotfix0_set_FreeVisible;
			bool flag = hotfix != null;
			if (flag)
			{
				hotfix.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				this._privateFreeVisibleProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// The whole body, visibility check included, is skipped when a bridge is set.
	/// </summary>
	public void ClickFree()
	{
		DelegateBridge hotfix = __Hotfix0_ClickFree;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			// The free diamond pop-up opens only while FreeVisible is true; otherwise the click
			// does nothing.
			bool freeVisible = this.FreeVisible;
			if (freeVisible)
			{
				// Opens with no parameters, so the free diamond pop-up gets nothing from this
				// model.
				PageMgr.ShowPopPage("PopPage_FreeDiamond", null);
			}
		}
	}
}
