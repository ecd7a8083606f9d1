/*
 * Switches a daily popup between its tab pages. The starting tab comes from the "activeIndex"
 * parameter, or defaults to 1, and button taps change it afterwards.
 */
using System.Collections.Generic;

public class PopPage_Daily : AbstractPage
{
	public int ActiveIndex
	{
		get
		{
			return this._privateActiveIndexProperty.GetValue();
		}
		set
		{
			this._privateActiveIndexProperty.SetValue(value);
		}
	}

	public override void OnBringIn()
	{
		if (base.Param.ContainsKey("activeIndex"))
		{
			this.ActiveIndex = (int)base.Param["activeIndex"];
		}
		else
		{
			// Index 0 maps to an empty page name, so the default starts on the first named tab.
			this.ActiveIndex = 1;
		}
		this.ShowTabPage(this._tabPages[this.ActiveIndex], null);
	}

	public override void OnCreate()
	{
	}

	public override void OnDismiss()
	{
		base.OnDismiss();
		// This is removed so that the next showing without an explicit index falls back to 1.
		if (base.Param.ContainsKey("activeIndex"))
		{
			base.Param.Remove("activeIndex");
		}
	}

	public void OnTapBtn(object[] param)
	{
		if (param != null && param.Length > 0)
		{
			this.ActiveIndex = (int)param[0];
			this.ShowTabPage(this._tabPages[this.ActiveIndex], null);
		}
	}

	public void OnTapClose()
	{
		base.Hide();
	}

	private readonly UIBinding.IntProperty _privateActiveIndexProperty = new UIBinding.IntProperty();

	private List<string> _tabPages = new List<string>
	{
		string.Empty,
		"Daily_ActivityPage",
		"Daily_Noticepage"
	};
}
