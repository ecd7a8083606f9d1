/*
 * Builds the view models for the battle loading screen. BattleItemModel turns one TankGameData
 * into a row: its camp chooses the blue or red sprites and the friendly or enemy color, and a
 * config lookup by tank id fills in the type icon and the rarity background. Each public property
 * reads and writes its own private holder. The AutoBind attribute on the property names the child
 * path and the binding kind used for the UI. BattleLoadingModel holds two bound row collections
 * plus the game mode label and its visibility flag.
 */
using UIBinding;
using UnityEngine;

/// <summary>
/// One row per tank. Every displayed value is set once in the constructor from the given
/// TankGameData.
/// </summary>
public class BattleItemModel : ItemContext 
{
    #region Properties

    /// <summary>
    /// Each bound property keeps its value in the private holder declared right after it. The
    /// attribute gives a path relative to the item and a binding kind: Viewer, Text, Value, Image
    /// or Color.
    /// </summary>
    [AutoBind("./TitelTableManPicture/TankTypeIcon", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public string TankType { get { return _privateTankTypeProperty.GetValue(); } set { _privateTankTypeProperty.SetValue(value); } }
    private readonly Property<string> _privateTankTypeProperty = new Property<string>();


    /// <summary>
    /// TankBKG and TankName both target the same TankName node, one through Viewer and one through
    /// Text, so both values drive that single node.
    /// </summary>
    [AutoBind("./TankIconText/TankName", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public string TankBKG { get { return _privateTankBKGProperty.GetValue(); } set { _privateTankBKGProperty.SetValue(value); } }
    private readonly Property<string> _privateTankBKGProperty = new Property<string>();

    [AutoBind("./TankIconText/TankName", AutoBindAttribute.PropertyTypes.Custom, "Text")]
    public string TankName { get { return _privateTankNameProperty.GetValue(); } set { _privateTankNameProperty.SetValue(value); } }
    private readonly Property<string> _privateTankNameProperty = new Property<string>();

    [AutoBind("./TankIconText/TankIconBG/TankIcon", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public string TankIcon { get { return _privateTankIconProperty.GetValue(); } set { _privateTankIconProperty.SetValue(value); } }
    private readonly Property<string> _privateTankIconProperty = new Property<string>();

    [AutoBind("./TankIconText/NickName", AutoBindAttribute.PropertyTypes.Custom, "Text")]
    public string NickName { get { return _privateNickNameProperty.GetValue(); } set { _privateNickNameProperty.SetValue(value); } }
    private readonly Property<string> _privateNickNameProperty = new Property<string>();

    /// <summary>
    /// Progress and ProgressSprite also share the Progress node. Progress binds through Value and
    /// ProgressSprite through Image.
    /// </summary>
    [AutoBind("./TankIconText/Progress", AutoBindAttribute.PropertyTypes.Custom, "Value")]
    public float Progress { get { return _privateProgressProperty.GetValue(); } set { _privateProgressProperty.SetValue(value); } }
    private readonly FloatProperty _privateProgressProperty = new FloatProperty();

    [AutoBind("./TankIconText/TankIconBG/TankIcon/TankLevel", AutoBindAttribute.PropertyTypes.Custom, "Text")]
    public int Level { get { return _privateLevelProperty.GetValue(); } set { _privateLevelProperty.SetValue(value); } }
    private readonly IntProperty _privateLevelProperty = new IntProperty();

    [AutoBind("./Up_BKG", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public string BKGSprite { get { return _privateBKGSpriteProperty.GetValue(); } set { _privateBKGSpriteProperty.SetValue(value); } }
    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();

    [AutoBind("./TankIconText/Progress", AutoBindAttribute.PropertyTypes.Custom, "Image")]
    public string ProgressSprite { get { return _privateProgressSpriteProperty.GetValue(); } set { _privateProgressSpriteProperty.SetValue(value); } }
    private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();

    /// <summary>
    /// Color binds to the progress bar's Fill child. The constructor sets it to friendly or enemy
    /// color index 0.
    /// </summary>
    [AutoBind("./TankIconText/Progress/Fill", AutoBindAttribute.PropertyTypes.Custom, "Color")]
    public Color Color { get { return _privateColorProperty.GetValue(); } set { _privateColorProperty.SetValue(value); } }
    private readonly ColorProperty _privateColorProperty = new ColorProperty();

    [AutoBind("./BKG_Top", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public string BottomBKG { get { return _privateBottomBKGProperty.GetValue(); } set { _privateBottomBKGProperty.SetValue(value); } }
    private readonly Property<string> _privateBottomBKGProperty = new Property<string>();

    #endregion

    /// <summary>
    /// ActorNr has no AutoBind, so it is never shown. It keeps the actor number from the data so
    /// the row can be matched to its player in code.
    /// </summary>
    public int ActorNr { get; private set; }

    public BattleItemModel(TankGameData data)
    {
        ActorNr = data.ActorNr;
        // This one camp test decides every side-specific value below. A teammate gets
        // Up_BKG_Ready_Blue, Pb_Ready_Blue, BKG_Battle_Blue and friendly color 0. Any other camp
        // gets the Red variants and enemy color 0.
        var isMyTeam = GameRoomMgr.IsPlayerTeamate((Camp)data.Camp);
        BKGSprite = isMyTeam ? "Up_BKG_Ready_Blue" : "Up_BKG_Ready_Red" ;
        ProgressSprite = isMyTeam ? "Pb_Ready_Blue" : "Pb_Ready_Red";
        BottomBKG = isMyTeam ? "BKG_Battle_Blue" : "BKG_Battle_Red";
        Color = isMyTeam ? UIDataUtils.GetFriendlyColor(0) : UIDataUtils.GetEnemyColor(0);
        TankName = LocalizeUtils.GetTankName(data.TankId);
        Level = data.GetTankLevel();
        // In training camp only the local player keeps their own nickname, and every other tank
        // gets a generated name based on its actor number. Outside training camp every row shows
        // data.NickName.
        if (TutorialMgr.Inst.IsInTrainingCamp())
        {
            if (data.IsMyself)
            {
                this.NickName = data.NickName;
            }
            else
            {
                this.NickName = AIMgr.GenerateTrainingCampAiName(data.ActorNr); 
            }
        }
        else
        {
            this.NickName = data.NickName;
        }

        // A single config lookup by TankId supplies both the tank type icon and the rarity-based
        // TankBKG. TankIcon comes straight from TankId.
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(data.TankId);
        this.TankType = UIDataUtils.GetTankTypeIcon(tankInfo.TankType);
        TankIcon = UIDataUtils.GetInGameTankIcon(data.TankId);
        // IsAllLoaded is multiplied by 100 before it is bound, so a value of 1 shows as 100.
        Progress = data.IsAllLoaded * 100;
        TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(tankInfo.TankRarity);
    }
}

/// <summary>
/// Root context for the screen: two collections of BattleItemModel rows, bound under the upper and
/// lower backgrounds, plus the game mode text and its flag.
/// </summary>
public class BattleLoadingModel : Context
{
    /// <summary>
    /// The collections have getters only. Callers fill or clear the same instance and never replace
    /// it.
    /// </summary>
    [AutoBind("./UpBackground/UpPicturesBG/Red", AutoBindAttribute.PropertyTypes.Collection, 100)]
    public Collection<BattleItemModel> MyTeam { get { return _privateMyTeam; } }
    private readonly Collection<BattleItemModel> _privateMyTeam = new Collection<BattleItemModel>();

    [AutoBind("./DownBackground/DownPicturesBG/Blue", AutoBindAttribute.PropertyTypes.Collection, 100)]
    public Collection<BattleItemModel> OtherTeam { get { return _privateOtherTeam; } }
    private readonly Collection<BattleItemModel> _privateOtherTeam = new Collection<BattleItemModel>();

    [AutoBind("./UpBackground/BKG_Ready_Red/Text", AutoBindAttribute.PropertyTypes.Custom, "Text")]
    public string GameMode { get { return _privateGameModeProperty.GetValue(); } set { _privateGameModeProperty.SetValue(value); } }
    private readonly Property<string> _privateGameModeProperty = new Property<string>();

    /// <summary>
    /// GameModeActive binds a BoolProperty through Viewer on UpPicturesBG/BKG_Ready_Red. The
    /// GameMode text binds under UpBackground/BKG_Ready_Red/Text.
    /// </summary>
    [AutoBind("./UpBackground/UpPicturesBG/BKG_Ready_Red", AutoBindAttribute.PropertyTypes.Custom, "Viewer")]
    public bool GameModeActive { get { return _privateGameModeActiveProperty.GetValue(); } set { _privateGameModeActiveProperty.SetValue(value); } }
    private readonly BoolProperty _privateGameModeActiveProperty = new BoolProperty();
}
