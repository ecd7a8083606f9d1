/// <summary>
/// Shows the gift-code redemption text; Code is the code typed into the page.
/// </summary>
public class Activity_GiftCode : AbstractPage
{

	private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateCodeProperty = new UIBinding.Property<string>();

	public string Des
	{
		get
		{
			return _privateDesProperty.GetValue();
		}
		set
		{
			_privateDesProperty.SetValue(value);
		}
	}

	public string Code
	{
		get
		{
			return _privateCodeProperty.GetValue();
		}
		set
		{
			_privateCodeProperty.SetValue(value);
		}
	}

	public Activity_GiftCode()
	{
	}

	public override void OnCreate()
	{
		// Des is set once on create and is not changed by OnBringIn.
		Des = LanguageManager.GetValue("ActDes_GiftCode");
	}

	public override void OnBringIn()
	{
	}

	public void OnTapExchange()
	{
		// Hands whatever Code holds at tap time to the gift-code profile for redemption.
		ProfileMgr.GiftCodeExchangeProfile.ExchangeGiftCode(Code);
	}
}
