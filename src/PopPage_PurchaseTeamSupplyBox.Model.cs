/// <summary>
/// Holds the bindable view state of the team supply box purchase pop page and starts the purchase.
/// Each property wraps its own UIBinding object through GetValue and SetValue. The page writes all
/// of these properties on bring-in, and OnTapPurchase reads only ProductId back.
/// </summary>
public class PopPage_PurchaseTeamSupplyBoxModel : AbstractMode
{
	private readonly UIBinding.IntProperty _privateDiamondNumProperty;
	
	private readonly UIBinding.Property<string> _privateTitleProperty;
	
	private readonly UIBinding.Property<string> _privateIconProperty;
	
	private readonly UIBinding.Property<string> _privateInfo1Property;
	
	private readonly UIBinding.Property<string> _privatePriceProperty;
	
	private readonly UIBinding.Property<string> _privateProductIdProperty;
	
	private readonly UIBinding.IntProperty _privateSupplyBoxAmountProperty;
	
	/// <summary>
	/// Creates every backing binding object before any property is used, so getters and setters
	/// never touch a null field.
	/// </summary>
	public PopPage_PurchaseTeamSupplyBoxModel(AbstractPage basePage) : base(basePage)
	{
		this._privateDiamondNumProperty = new UIBinding.IntProperty();
		this._privateTitleProperty = new UIBinding.Property<string>();
		this._privateIconProperty = new UIBinding.Property<string>();
		this._privateInfo1Property = new UIBinding.Property<string>();
		this._privatePriceProperty = new UIBinding.Property<string>();
		this._privateProductIdProperty = new UIBinding.Property<string>();
		this._privateSupplyBoxAmountProperty = new UIBinding.IntProperty();
	}
	
	/// <summary>
	/// Copied straight from the package's DiamondAmount; it is set separately from Info1, which is
	/// built from the per-box diamond amount.
	/// </summary>
	public int DiamondNum
	{
		get
		{
			return this._privateDiamondNumProperty.GetValue();
		}
		set
		{
			this._privateDiamondNumProperty.SetValue(value);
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
	
	public string Info1
	{
		get
		{
			return this._privateInfo1Property.GetValue();
		}
		set
		{
			this._privateInfo1Property.SetValue(value);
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
	
	public int SupplyBoxAmount
	{
		get
		{
			return this._privateSupplyBoxAmountProperty.GetValue();
		}
		set
		{
			this._privateSupplyBoxAmountProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Requests one unit of ProductId and closes the pop page right after the call returns; an
	/// empty or unset ProductId is passed on unchanged.
	/// </summary>
	public void OnTapPurchase()
	{
		Singleton<IAPManager>.Inst.PurchaseProduct(this.ProductId, 1);
		this.OnTapClose();
	}
}
