/// <summary>
/// Confirms a new player alias. The title is set once on creation, and the alias is read from the
/// "newAlias" page parameter each time the page is shown. Confirming sends a ChangeAlias request
/// with that alias, marks the alias as changed, records a consume event with the configured rename
/// cost, and then hides the page. Dismissing removes the "newAlias" and "IsFirst" parameters so
/// they do not carry over into the next showing.
/// </summary>
public class PopPage_ConfirmAlias : AbstractPage
{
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

	public string Alias
	{
		get
		{
			return this._privateAliasProperty.GetValue();
		}
		set
		{
			this._privateAliasProperty.SetValue(value);
		}
	}

	public override void OnCreate()
	{
		this.Title = LanguageManager.GetValue("ChangeNameConfirmTitle");
	}

	public override void OnBringIn()
	{
		// Indexing Param directly means the page expects "newAlias" to be present whenever it is
		// brought in.
		this.Alias = base.Param["newAlias"].ToString();
	}

	public override void OnDismiss()
	{
		if (base.Param.ContainsKey("newAlias"))
		{
			base.Param.Remove("newAlias");
		}
		if (base.Param.ContainsKey("IsFirst"))
		{
			base.Param.Remove("IsFirst");
		}
		base.OnDismiss();
	}

	public void OnTapConfirm()
	{
		MonoSingleton<Server>.Inst.HandRequest("ChangeAlias", new object[]
		{
			this.Alias
		});
		Singleton<UserAliasRecordMgr>.Inst.SetUserAliasChanged();
		Cost cost = new Cost();
		cost.CostType = CostType.ZS;
		cost.Value = CfgDataCollection.GetMiscCfgData(true).RenameCost;
		GameAnalysis.Consume(string.Empty, GameAnalysis.ConsumeType.付费改名, cost);
		base.Hide();
	}

	public void OnTapClose()
	{
		base.Hide();
	}

	private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateAliasProperty = new UIBinding.Property<string>();
}
