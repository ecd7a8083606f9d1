/// <summary>
/// One row in the team chest member list. Each property writes straight to its bound value, so
/// setting it updates the row with no extra logic.
/// </summary>
public class TeamChestMemberItem : UIBinding.ItemContext
{
	/// <summary>
	/// 击杀属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateKillsProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 等级属性
	/// </summary>
	private readonly UIBinding.IntProperty _privateLevelProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 用户昵称属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateUserAliasProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 队伍头衔属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateTeamTitleProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 队伍排名属性
	/// </summary>
	private readonly UIBinding.IntProperty _privateRankProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 队伍排名图标属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateRankIconProperty = new UIBinding.Property<string>();


	/// <summary>
	/// 击杀数
	/// </summary>
	/// <value>The kills.</value>
	public string Kills
	{
		// Kills is held as text, so the caller formats the number before setting it.
		get { return _privateKillsProperty.GetValue(); }

		set { _privateKillsProperty.SetValue(value); }
	}

	/// <summary>
	/// 等级
	/// </summary>
	/// <value>The level.</value>
	public int Level
	{
		get { return _privateLevelProperty.GetValue(); }

		set { _privateLevelProperty.SetValue(value); }
	}

	/// <summary>
	/// 用户昵称
	/// </summary>
	/// <value>The name of the user.</value>
	public string UserAlias
	{
		get { return _privateUserAliasProperty.GetValue(); }

		set { _privateUserAliasProperty.SetValue(value); }
	}

	/// <summary>
	/// 队伍头衔
	/// </summary>
	/// <value>The team title.</value>
	public string TeamTitle
	{
		get { return _privateTeamTitleProperty.GetValue(); }

		set { _privateTeamTitleProperty.SetValue(value); }
	}

	/// <summary>
	/// 队伍排名
	/// </summary>
	/// <value>The rank.</value>
	public int Rank
	{
		// Rank is numeric and RankIcon is set on its own; nothing here keeps the two in step.
		get { return _privateRankProperty.GetValue(); }

		set { _privateRankProperty.SetValue(value); }
	}

	/// <summary>
	/// 队伍排名图标
	/// </summary>
	/// <value>The rank icon.</value>
	public string RankIcon
	{
		get { return _privateRankIconProperty.GetValue(); }

		set { _privateRankIconProperty.SetValue(value); }
	}
}
