/*
 * Builds the in-battle scoreboard. PopPage_ScorePage splits every tank from BattlefieldMgr into
 * the player's camp and the other camp, and fills one ScoreItemModel row per tank into two
 * collections on PopPage_ScorePageModel. OnCreate creates the rows once. OnBringIn and each
 * "OnScoreChange" message then rewrite those rows in place through RefreshData, without adding or
 * removing any. SetData is the one place that turns a PhotonTank into row values, so both paths
 * produce the same text, sprites and colours. The score listener is registered only while the page
 * is shown.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;
using UIBinding;

/// <summary>
/// One scoreboard row. Each public property reads and writes a private binding property object
/// rather than a plain field.
/// </summary>
public class ScoreItemModel : ItemContext
{
    /// <summary>
    /// Plain value copied from the tank; unlike the other members it has no binding property behind
    /// it.
    /// </summary>
    public int ActorNr { get; set; }
    private readonly Property<string> _privateTankBKGProperty = new Property<string>();
    public string TankBKG
    {
    	get { return _privateTankBKGProperty.GetValue(); }
    	set { _privateTankBKGProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTankTypeProperty = new Property<string>();
    public string TankType
    {
    	get { return _privateTankTypeProperty.GetValue(); }
    	set { _privateTankTypeProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTankNameProperty = new Property<string>();
    public string TankName
    {
    	get { return _privateTankNameProperty.GetValue(); }
    	set { _privateTankNameProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTankIconProperty = new Property<string>();
    public string TankIcon
    {
    	get { return _privateTankIconProperty.GetValue(); }
    	set { _privateTankIconProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateNickNameProperty = new Property<string>();
    public string NickName
    {
    	get { return _privateNickNameProperty.GetValue(); }
    	set { _privateNickNameProperty.SetValue(value); }
    }
    
    private readonly IntProperty _privateLevelProperty = new IntProperty();
    public int Level
    {
    	get { return _privateLevelProperty.GetValue(); }
    	set { _privateLevelProperty.SetValue(value); }
    }
    
    private readonly ColorProperty _privateLevelColorProperty = new ColorProperty();
    public Color LevelColor
    {
    	get { return _privateLevelColorProperty.GetValue(); }
    	set { _privateLevelColorProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    public string BKGSprite
    {
    	get { return _privateBKGSpriteProperty.GetValue(); }
    	set { _privateBKGSpriteProperty.SetValue(value); }
    }
    
    private readonly ColorProperty _privateColorProperty = new ColorProperty();
    public Color Color
    {
    	get { return _privateColorProperty.GetValue(); }
    	set { _privateColorProperty.SetValue(value); }
    }
    
    private readonly IntProperty _privateKillCountProperty = new IntProperty();
    public int KillCount
    {
    	get { return _privateKillCountProperty.GetValue(); }
    	set { _privateKillCountProperty.SetValue(value); }
    }
    
    private readonly IntProperty _privateDeathCountProperty = new IntProperty();
    public int DeathCount
    {
    	get { return _privateDeathCountProperty.GetValue(); }
    	set { _privateDeathCountProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Typed as float, but SetData only ever stores whole numbers here because it floors the damage
    /// first.
    /// </summary>
    private readonly FloatProperty _privateDamageCountProperty = new FloatProperty();
    public float DamageCount
    {
    	get { return _privateDamageCountProperty.GetValue(); }
    	set { _privateDamageCountProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBottomBKGProperty = new Property<string>();
    public string BottomBKG
    {
    	get { return _privateBottomBKGProperty.GetValue(); }
    	set { _privateBottomBKGProperty.SetValue(value); }
    }
}

/// <summary>
/// Page model holding the game mode label and the two team row collections that OnCreate fills and
/// RefreshData updates.
/// </summary>
public class PopPage_ScorePageModel : AbstractMode
{
    public PopPage_ScorePageModel(AbstractPage basePage)
        : base(basePage)
    {

    }

    /// <summary>
    /// Closes the page through the base class's OnTapClose; nothing in this class calls it
    /// directly.
    /// </summary>
    private void ClickSituation()
    {
        OnTapClose();
    }

    private readonly Collection<ScoreItemModel> _privateMyTeam = new Collection<ScoreItemModel>();
    public Collection<ScoreItemModel> MyTeam {
        get {
            return _privateMyTeam;
        }
    }

    private readonly Collection<ScoreItemModel> _privateOtherTeam = new Collection<ScoreItemModel>();
    public Collection<ScoreItemModel> OtherTeam
    {
        get
        {
            return _privateOtherTeam;
        }
    }

    private readonly Property<string> _privateGameModeProperty = new Property<string>();
    public string GameMode
    {
        get { return _privateGameModeProperty.GetValue(); }
        set { _privateGameModeProperty.SetValue(value); }
    }
}

public class PopPage_ScorePage : AbstractPage<PopPage_ScorePageModel>
{
    /// <summary>
    /// Working queues that RefreshData uses to hand tanks to rows in the order AllTanks lists them,
    /// one queue per side.
    /// </summary>
    readonly Queue<PhotonTank> MyTeam = new Queue<PhotonTank>();
    readonly Queue<PhotonTank> OtherTeam = new Queue<PhotonTank>();

    /// <summary>
    /// Rows are refreshed before the listener is added, so the page shows current values even if no
    /// score message arrives while it is open.
    /// </summary>
    public override void OnBringIn()
    {
        RefreshData();
        Messenger.AddListener("OnScoreChange", OnScoreChange);
    }

    /// <summary>
    /// Removes the listener added in OnBringIn, so a dismissed page no longer refreshes on score
    /// messages.
    /// </summary>
    public override void OnDismiss()
    {
        base.OnDismiss();
        Messenger.RemoveListener("OnScoreChange", OnScoreChange);
    }

    /// <summary>
    /// Runs once to create the rows. A tank goes to MyTeam when its Camp equals the local player
    /// tank's Camp, otherwise to OtherTeam. For example, with tank camps 1, 1, 2 and the player in
    /// camp 1, MyTeam gets two rows and OtherTeam gets one, in AllTanks order.
    /// </summary>
    public override void OnCreate()
    {
        StandardModel.GameMode = LocalizeUtils.GetDisplayGameMode();
        foreach (var item in BattlefieldMgr.Inst.AllTanks)
        {
            ScoreItemModel model = new ScoreItemModel();
            SetData(item, model);  
            if (item.Camp == BattlefieldMgr.Inst.PlayerTank.Camp)
            {
                StandardModel.MyTeam.Add(model);
            }
            else
            {
                StandardModel.OtherTeam.Add(model);
            }
        }
    }

    /// <summary>
    /// Rows are matched to tanks purely by order. This assumes AllTanks keeps the same order and
    /// team split as in OnCreate. If a team has fewer tanks than rows, the extra rows keep their
    /// last values.
    /// </summary>
    private void RefreshData()
    {
        foreach (var item in BattlefieldMgr.Inst.AllTanks)
        {
            if (item.Camp == BattlefieldMgr.Inst.PlayerTank.Camp)
            {
                MyTeam.Enqueue(item);
            }
            else
            {
                OtherTeam.Enqueue(item);
            }
        }

        // Each row takes the next tank from its side's queue. The break stops at the first row
        // with no tank left, so that row and any after it stay unchanged.
        foreach (var item in StandardModel.MyTeam.Items)
        {
            if (MyTeam.Count == 0) break;
            SetData(MyTeam.Dequeue(),item);
        }

        foreach (var item in StandardModel.OtherTeam.Items)
        {
            if (OtherTeam.Count == 0) break;
            SetData(OtherTeam.Dequeue(), item);
        }
    }

    /// <summary>
    /// Copies one tank's stats into a row. The team look (blue or red sprites, friendly or enemy
    /// colour) comes from GameRoomMgr.IsPlayerTeamate, not from the camp comparison used to place
    /// rows. Rarity and type come from the tank's etc-info config entry, looked up by TankId.
    /// </summary>
    public static void SetData(PhotonTank gameData, ScoreItemModel model)
    {
        var isMyTeammate = GameRoomMgr.IsPlayerTeamate(gameData.Camp);

        model.ActorNr = gameData.ActorNr;
        model.KillCount = gameData.KillCount;
        model.DeathCount = gameData.DieCount;
        model.BKGSprite = isMyTeammate ? "Up_BKG_Ready_Blue" : "Up_BKG_Ready_Red"; 
        model.BottomBKG= isMyTeammate ? "BKG_Battle_Blue" : "BKG_Battle_Red";
        // Looked up once and reused for the blueprint background, the level colour and the type
        // icon.
        var etcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(gameData.TankId);
        model.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(etcInfo.TankRarity);
        model.Color= isMyTeammate ? UIDataUtils.GetFriendlyColor(1) : UIDataUtils.GetEnemyColor(1);
        model.NickName = gameData.NickName;
        model.TankName = LocalizeUtils.GetTankName(gameData.TankId);
        model.Level = gameData.Level;
        model.LevelColor = UIDataUtils.GetTankLevelColor(etcInfo.TankRarity);
        model.TankType = UIDataUtils.GetTankTypeIcon(etcInfo.TankType);
        model.TankIcon = UIDataUtils.GetInGameTankIcon(gameData.TankId);
        // Drops the fraction before storing, so a TotalDamage of 1234.8 becomes 1234.
        model.DamageCount = Mathf.FloorToInt(gameData.TotalDamage);
    }
    /// <summary>
    /// Handler for the "OnScoreChange" message; it reruns RefreshData on the rows built in
    /// OnCreate.
    /// </summary>
    private void OnScoreChange()
    {
        RefreshData();
    }
}
