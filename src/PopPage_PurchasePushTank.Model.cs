/// <summary>
/// Holds the bindable view state of a pop page that offers one tank or diamond package for
/// real-money purchase, and handles its two taps. Each public property reads and writes its own
/// UIBinding property object, so an assignment goes through SetValue on that object rather than a
/// plain field. The page fills these values when it is brought in, and OnTapInfo and OnTapPurchase
/// then read TankId and ProductId back from them. ProductID and ProductId are separate properties
/// with separate backing objects: the first holds the config lookup key, the second the id sent to
/// the purchase call.
/// </summary>
public class PopPage_PurchasePushTankModel : AbstractMode
{
	private readonly UIBinding.IntProperty _privateScaleProperty;
	
	private readonly UIBinding.Property<string> _privateTankNameProperty;
	
	private readonly UIBinding.ColorProperty _privateColorProperty;
	
	private readonly UIBinding.Property<string> _privateIconProperty;
	
	private readonly UIBinding.Property<string> _privateTankRarityProperty;
	
	private readonly UIBinding.Property<string> _privateTankTypeProperty;
	
	private readonly UIBinding.Property<string> _privateTankTypeIconProperty;
	
	private readonly UIBinding.BoolProperty _privateIsBpProperty;
	
	private readonly UIBinding.Property<string> _privateBottomSpriteProperty;
	
	private readonly UIBinding.Property<string> _privateItemIconProperty;
	
	private readonly UIBinding.Property<string> _privateSmallIconProperty;
	
	private readonly UIBinding.Property<string> _privateItemNameProperty;
	
	private readonly UIBinding.IntProperty _privateAmountProperty;
	
	private readonly UIBinding.Property<string> _privatePriceProperty;
	
	/// <summary>
	/// Backs ProductID (capital D), not a property named Index, and is a different object from
	/// _privateProductIdProperty below.
	/// </summary>
	private readonly UIBinding.Property<string> _privateIndexProperty;
	
	private readonly UIBinding.Property<string> _privateProductIdProperty;
	
	private readonly UIBinding.IntProperty _privateTankIdProperty;
	
	private readonly UIBinding.Property<string> _privateTitleProperty;
	
	/// <summary>
	/// Creates every backing binding object up front, so no getter or setter can reach a null
	/// field; basePage is passed on to AbstractMode.
	/// </summary>
	public PopPage_PurchasePushTankModel(AbstractPage basePage) : base(basePage)
	{
		this._privateScaleProperty = new UIBinding.IntProperty();
		this._privateTankNameProperty = new UIBinding.Property<string>();
		this._privateColorProperty = new UIBinding.ColorProperty();
		this._privateIconProperty = new UIBinding.Property<string>();
		this._privateTankRarityProperty = new UIBinding.Property<string>();
		this._privateTankTypeProperty = new UIBinding.Property<string>();
		this._privateTankTypeIconProperty = new UIBinding.Property<string>();
		this._privateIsBpProperty = new UIBinding.BoolProperty();
		this._privateBottomSpriteProperty = new UIBinding.Property<string>();
		this._privateItemIconProperty = new UIBinding.Property<string>();
		this._privateSmallIconProperty = new UIBinding.Property<string>();
		this._privateItemNameProperty = new UIBinding.Property<string>();
		this._privateAmountProperty = new UIBinding.IntProperty();
		this._privatePriceProperty = new UIBinding.Property<string>();
		this._privateIndexProperty = new UIBinding.Property<string>();
		this._privateProductIdProperty = new UIBinding.Property<string>();
		this._privateTankIdProperty = new UIBinding.IntProperty();
		this._privateTitleProperty = new UIBinding.Property<string>();
	}
	
	public int Scale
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
	
	public string TankName
	{
		get
		{
			return this._privateTankNameProperty.GetValue();
		}
		set
		{
			this._privateTankNameProperty.SetValue(value);
		}
	}
	
	public UnityEngine.Color Color
	{
		get
		{
			return this._privateColorProperty.GetValue();
		}
		set
		{
			this._privateColorProperty.SetValue(value);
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
	
	public string TankRarity
	{
		get
		{
			return this._privateTankRarityProperty.GetValue();
		}
		set
		{
			this._privateTankRarityProperty.SetValue(value);
		}
	}
	
	public string TankType
	{
		get
		{
			return this._privateTankTypeProperty.GetValue();
		}
		set
		{
			this._privateTankTypeProperty.SetValue(value);
		}
	}
	
	public string TankTypeIcon
	{
		get
		{
			return this._privateTankTypeIconProperty.GetValue();
		}
		set
		{
			this._privateTankTypeIconProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// True when the offer is a blueprint bundle rather than diamonds; the page sets it from the
	/// product's ZS field being zero.
	/// </summary>
	public bool IsBp
	{
		get
		{
			return this._privateIsBpProperty.GetValue();
		}
		set
		{
			this._privateIsBpProperty.SetValue(value);
		}
	}
	
	public string BottomSprite
	{
		get
		{
			return this._privateBottomSpriteProperty.GetValue();
		}
		set
		{
			this._privateBottomSpriteProperty.SetValue(value);
		}
	}
	
	public string ItemIcon
	{
		get
		{
			return this._privateItemIconProperty.GetValue();
		}
		set
		{
			this._privateItemIconProperty.SetValue(value);
		}
	}
	
	public string SmallIcon
	{
		get
		{
			return this._privateSmallIconProperty.GetValue();
		}
		set
		{
			this._privateSmallIconProperty.SetValue(value);
		}
	}
	
	public string ItemName
	{
		get
		{
			return this._privateItemNameProperty.GetValue();
		}
		set
		{
			this._privateItemNameProperty.SetValue(value);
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
	
	/// <summary>
	/// The key read from the page parameters and used to find the IAP product in config;
	/// OnTapPurchase does not send this value.
	/// </summary>
	public string ProductID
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
	
	/// <summary>
	/// The productId taken from the config entry found through ProductID; this is the value passed
	/// to the purchase call.
	/// </summary>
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
	
	public int TankId
	{
		get
		{
			return this._privateTankIdProperty.GetValue();
		}
		set
		{
			this._privateTankIdProperty.SetValue(value);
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
	/// Opens the tank info pop page for the current TankId and passes this page's name under the
	/// ReturnPage key.
	/// </summary>
	public void OnTapInfo()
	{
		PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash("tankId", this.TankId, "ReturnPage", base.Page.PageName));
	}
	
	public void OnTapPurchase()
	{
		// Buys exactly one unit of ProductId, then closes this pop page as soon as the call
		// returns.
		Singleton<IAPManager>.Inst.PurchaseProduct(this.ProductId, 1);
		this.OnTapClose();
	}
}
