/*
 * View model for one player entry in a list. The alias, rank and medal count each bind through
 * their own property holder to nodes under the name panel's NameText.
 */
using UIBinding;

public class LastPlayersModel : ItemContext
{
    /// <summary>
    /// ID has no binding, so it never reaches the UI. It is plain data kept alongside the bound
    /// values.
    /// </summary>
    public int ID;

    #region properties
    [AutoBind("./NamePanel/NamePanelBG/NameText", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public string UserAlias { get { return _privateUserAliasProperty.GetValue(); } set { _privateUserAliasProperty.SetValue(value); } }
    private Property<string> _privateUserAliasProperty = new Property<string>();

    [AutoBind("./NamePanel/NamePanelBG/NameText/ArenaScore", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public int Rank { get { return _privateRankProperty.GetValue(); } set { _privateRankProperty.SetValue(value); } }
    private IntProperty _privateRankProperty = new IntProperty();

    [AutoBind("./NamePanel/NamePanelBG/NameText/VictoryMedalsNumber", AutoBindAttribute.PropertyTypes.Custom, 0)]
    public int Medal { get { return _privateMedalProperty.GetValue(); } set { _privateMedalProperty.SetValue(value); } }
    private IntProperty _privateMedalProperty = new IntProperty();
    #endregion
}
