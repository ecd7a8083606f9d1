/*
 * View model for one leaderboard entry. Each public property reads and writes a private holder,
 * and its AutoBind attribute names the child node under the entry's Title or IntegralBackground
 * subtree. The bound values cover the player's alias, arena score, medals, level, rank icon and
 * bottom frame, plus team name, team avatar, league icons and the visibility flags for the team
 * icon and level icon. The plain fields id and teamId stay in code alongside these.
 */
using UIBinding;

public class TopPlayerModel : ItemContext
{
    /// <summary>
    /// id and teamId carry no binding, so they are never shown. They keep the player and team ids
    /// next to the displayed values.
    /// </summary>
    public int id;
    public int teamId;

    #region properties
    /// <summary>
    /// UserAlias is bound to the avatar viewer node, not to a text node under Title.
    /// </summary>
    [AutoBind("./Title/Avator/AvatorViewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string UserAlias { get { return _privateUserAliasProperty.GetValue(); } set { _privateUserAliasProperty.SetValue(value); } }
    private Property<string> _privateUserAliasProperty = new Property<string>();

    /// <summary>
    /// Rank and Medal are int holders bound to sibling nodes under IntegralBackground.
    /// </summary>
    [AutoBind("./IntegralBackground/ArenaScore", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public int Rank { get { return _privateRankProperty.GetValue(); } set { _privateRankProperty.SetValue(value); } }
    private IntProperty _privateRankProperty = new IntProperty();

    [AutoBind("./IntegralBackground/VictoryMedalsNumber", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public int Medal { get { return _privateMedalProperty.GetValue(); } set { _privateMedalProperty.SetValue(value); } }
    private IntProperty _privateMedalProperty = new IntProperty();

    /// <summary>
    /// Exp is an int bound to the Viewer child of the Level node.
    /// </summary>
    [AutoBind("./IntegralBackground/Level/Viewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public int Exp { get { return _privateExpProperty.GetValue(); } set { _privateExpProperty.SetValue(value); } }
    private IntProperty _privateExpProperty = new IntProperty();

    [AutoBind("./IntegralBackground/ArenaIcon/Viewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string RankIcon { get { return _privateRankIconProperty.GetValue(); } set { _privateRankIconProperty.SetValue(value); } }
    private Property<string> _privateRankIconProperty = new Property<string>();

    /// <summary>
    /// 尾部底框
    /// </summary>
    [AutoBind("./BackgroundFrame", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string BottomIcon { get { return _privateBottomIconProperty.GetValue(); } set { _privateBottomIconProperty.SetValue(value); } }
    private Property<string> _privateBottomIconProperty = new Property<string>();

    /// <summary>
    /// 是否显示战队图标
    /// </summary>
    [AutoBind("./Title/GroupIconButton", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public bool HasTeam { get { return _privateHasTeamProperty.GetValue(); } set { _privateHasTeamProperty.SetValue(value); } }
    /// <summary>
    /// HasTeam binds the GroupIconButton node itself, and TeamAvatar binds its Viewer child, so the
    /// flag and the avatar work on the same subtree.
    /// </summary>
    private BoolProperty _privateHasTeamProperty = new BoolProperty();

    /// <summary>
    /// 战队名
    /// </summary>
    [AutoBind("./Title/Language/TeamName", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string TeamName { get { return _privateTeamNameProperty.GetValue(); } set { _privateTeamNameProperty.SetValue(value); } }
    private Property<string> _privateTeamNameProperty = new Property<string>();

    /// <summary>
    /// 战队图标
    /// </summary>
    [AutoBind("./Title/GroupIconButton/Viewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string TeamAvatar { get { return _privateTeamAvatarProperty.GetValue(); } set { _privateTeamAvatarProperty.SetValue(value); } }
    private Property<string> _privateTeamAvatarProperty = new Property<string>();

    /// <summary>
    /// 达到指定队员数量显示图标
    /// </summary>
    [AutoBind("./Title/IconBased/Viewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string LeagueIcon { get { return _privateLeagueIconProperty.GetValue(); } set { _privateLeagueIconProperty.SetValue(value); } }
    private Property<string> _privateLeagueIconProperty = new Property<string>();

    /// <summary>
    /// 达到指定段位等级显示图标
    /// </summary>
    [AutoBind("./Title/IconSubsidiary/Viewer", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string LeagueLevelIcon { get { return _privateLeagueLevelIconProperty.GetValue(); } set { _privateLeagueLevelIconProperty.SetValue(value); } }
    private Property<string> _privateLeagueLevelIconProperty = new Property<string>();

    /// <summary>
    /// LevelIconVisible binds the IconSubsidiary node, and LeagueLevelIcon binds its Viewer child,
    /// so this flag and that icon share a subtree.
    /// </summary>
    [AutoBind("./Title/IconSubsidiary", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public bool LevelIconVisible { get { return _privateLevelIconVisibleProperty.GetValue(); } set { _privateLevelIconVisibleProperty.SetValue(value); } }
    private BoolProperty _privateLevelIconVisibleProperty = new BoolProperty();
    #endregion
}
