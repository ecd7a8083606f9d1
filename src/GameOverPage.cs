/*
 * Builds the end-of-battle result screen from the battle result passed in the page parameters.
 * OnCreate sets the bound UI properties: win state, colored score, gold, medal, chest and
 * reputation. Outside the tutorial it also sorts the battlefield's tanks into two scoreboard lists
 * by camp. Init picks a tutorial, training-camp or regular setup, and the regular setup counts
 * numeric rewards up from zero with DOTween tweens lasting animDuration. OnBringIn hides some
 * children in tutorial and training, and the back and camera handlers leave for the garage, level
 * loading or a share page.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class GameOverPage : AbstractPage
{
    private bool _isLoading;
    /// <summary>
    /// Set from the page parameters in OnCreate and read again by ClickCamera and BackFromCommon.
    /// </summary>
    private BattleResultStatus _gameResult;

    /// <summary>
    /// Seconds each reward counter tween takes to go from zero to its target value.
    /// </summary>
    public float animDuration = 1f;

    #region CTOR
    public GameOverPage() : base()
    {

    }
    #endregion

    #region Override Method
    public override void OnCreate()
    {
        // Must be set before Init, because InitCommon reads IsAct to choose DisplayActReward and
        // the "+" prefix on the gold text.
        IsAct = BattleSetting.ActMode != ActMode.None;

        if (TutorialMgr.Inst.IsWork)
        {
            this.GameMode = LanguageManager.GetValue("Tutorial");
        }
        else
        {
            this.GameMode = LocalizeUtils.GetDisplayGameMode();
        }

        // If the key is absent, _gameResult stays unset, Init is skipped and the bound properties
        // keep their defaults; the cast throws if the stored value has another type.
        if (Param.ContainsKey("GameResult"))
            _gameResult = (BattleResultStatus)Param["GameResult"];

        if (_gameResult != null)
        {
            Init(_gameResult);
        }

        // Starts with the result info collapsed; OnTapResultInfo flips this flag.
        IsResult = false;

        // Scoreboard lists are filled only outside the tutorial: a tank whose Camp equals the
        // player tank's goes to MyTeam, and any other tank goes to OtherTeam.
        if (!TutorialMgr.Inst.IsWork)
        {
            foreach (var data in BattlefieldMgr.Inst.AllTanks)
            {
                var model = new ScoreItemModel();
                SetData(data, model);
                if (data.Camp == BattlefieldMgr.Inst.PlayerTank.Camp)
                {
                    MyTeam.Add(model);
                }
                else
                {
                    OtherTeam.Add(model);
                }
            }
        }
    }

    /// <summary>
    /// Delegates to the score popup's static filler so both pages build score entries the same way.
    /// </summary>
    private static void SetData(PhotonTank gameData, ScoreItemModel model)
    {
        PopPage_ScorePage.SetData(gameData, model);
    }

    public override void OnBringIn()
    {
        HideTrainingCampUIElements();
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// The tutorial check runs before the training check, so a training battle with the tutorial
    /// active takes the tutorial path.
    /// </summary>
    private void Init(BattleResultStatus gameResult)
    {
        if (TutorialMgr.Inst.IsWork)
        {
            InitTutorial(gameResult);
        }
        else if (BattleSetting.IsTraining)
        {
            InitTrainingCamp(gameResult);
        }
        else
        {
            InitCommon(gameResult);
        }

        // IsWin has been set by whichever branch ran, so the victory clip plays for tutorial wins
        // too.
        if (IsWin)
        {
            // The clip starts after a 0.2 second delay.
            MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(() => { AudioHelper.PlayUIClip("Victory"); }, 0.2f, 0);
        }
    }

    /// <summary>
    /// Always shows a win with no score, and takes the tank icon from a fixed tank id rather than
    /// the result's activeTank; the trophy and chest appear only when the result carries a chest.
    /// </summary>
    private void InitTutorial(BattleResultStatus gameResult)
    {
        var activeTank = 1;
        ShowScore = false;
        TankIcon = UIDataUtils.GetTankPrefabName(activeTank);
        IsWin = true;

        DisplayMedal = false;

        var chest = gameResult.chest;
        if (chest != null)
        {
            DisplaySpoils = true;
            SpoilsText = LanguageManager.GetValue("Trophy");

            DisplayChest = true;
            HasChest = true;
            ChestLabel = LocalizeUtils.GetBattleChestName(chest.chestId);
            ChestIcon = UIDataUtils.GetBattleChestSpriteName(chest.chestId);
        }
        else
        {
            DisplaySpoils = false;
            SpoilsText = LanguageManager.GetValue("NoTrophy");
        }
    }

    /// <summary>
    /// Runs the regular setup first, then turns off the medal, PvP kill and gold displays; the
    /// guard applies these overrides only while BattleSetting.IsTraining holds.
    /// </summary>
    private void InitTrainingCamp(BattleResultStatus gameResult)
    {
        InitCommon(gameResult);

        if (!BattleSetting.IsTraining) return;

        DisplayMedal = false;
        DisplayPvpBonusKills = false;
        DisplayGold = false;
    }

    private void InitCommon(BattleResultStatus gameResult)
    {
        var allyScore = gameResult.TeammateScore;
        var enemyScore = gameResult.EnemyScore;
        var activeTank = gameResult.activeTank;
        var rewardMedal = gameResult.rewardMedal;
        // Result code: 1 is a win, 0 a draw, and any other value a defeat, as the branches at the
        // end of this method show.
        var gameResultStat = gameResult.gameResult;
        var chest = gameResult.chest;

        IsWin = gameResultStat == 1;
        DisplayBlueprint = gameResult.rewardBlueprint > 0;

        // Any nonzero count, negative included, shows the PvP bonus row.
        DisplayPvpBonusKills = gameResult.teamPvpBonusKills != 0;

        if (IsAct)
        {
            DisplayActReward = IsWin;
        }
        else
        {
            DisplayActReward = false;
        }

        // Spoils are shown on a win, or on a loss or draw that still had PvP bonus kills.
        if (IsWin)
        {
            DisplaySpoils = true;
        }
        else if (DisplayPvpBonusKills) //有發生PvP擊殺
        {
            DisplaySpoils = true;
        }
        else
        {               //沒有PvP擊殺且不是勝利
            DisplaySpoils = false;
        }

        // Rich-text score, e.g. ally 3 and enemy 1 give the friendly-colored "3", a grey " : ",
        // then the enemy-colored "1", with colors written as RGBA hex.
        Score = $"<color=#{ColorUtility.ToHtmlStringRGBA(UIDataUtils.GetFriendlyColor(1))}>{allyScore}</color><color=#A1A1A1FF> : </color><color=#{ColorUtility.ToHtmlStringRGBA(UIDataUtils.GetEnemyColor(1))}>{enemyScore}</color>";
        ShowScore = true;

        // Friendly battles never show gold; a friendly win leaves the spoils text empty and a
        // friendly loss shows "NoTrophy". Other battles show gold only on a win.
        if (gameResult.isFriendlyBattle)
        {
            DisplayGold = false;
            SpoilsText = IsWin ? string.Empty : LanguageManager.GetValue("NoTrophy");
        }
        else
        {
            DisplayGold = IsWin;
            SpoilsText = DisplaySpoils ? LanguageManager.GetValue("Trophy") : LanguageManager.GetValue("NoTrophy");
        }
        TankIcon = UIDataUtils.GetTankPrefabName(activeTank);

        // When the gold cap was exceeded, the gold text is blanked and no gold tween runs.
        GoldLimit = gameResult.goldExceed;
        if (GoldLimit)
        {
            RewardGold = string.Empty;
        }
        else if (gameResult.vipAddGold > 0)
        {
            IsVip = true;
            DOTween.To(() => 0, x => { RewardGold = IsAct ? string.Format("+{0}", x) : string.Format("{0}", x); }, gameResult.rewardGold - gameResult.vipAddGold, animDuration);
            DOTween.To(() => 0, x => { VipGold = string.Format("+{0}", x); }, gameResult.vipAddGold, animDuration);
        }
        else
        {
            IsVip = false;
            VipGold = string.Empty;
            DOTween.To(() => 0, x => { RewardGold = IsAct ? string.Format("+{0}", x) : string.Format("{0}", x); }, gameResult.rewardGold, animDuration);
        }
        // Analytics receive the full rewardGold, VIP part included, even when the cap was hit.
        GameAnalysis.RewardInGameOver(gameResult.rewardGold);
        DOTween.To(() => 0, x => { RewardBluePrint = x; }, gameResult.rewardBlueprint, animDuration);
        DOTween.To(() => 0, x => { PvpBonus = x; }, gameResult.teamPvpBonusKills, animDuration);
        // Counts from zero to the profile's current reputation total, not to a gain, prefixed by
        // the language's spacing string.
        DOTween.To(() => 0, x => { ReputationValue = MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + x; }, ProfileMgr.ReputationProfile.ReputationValue, animDuration);

        // Medal and chest are shown only for non-act, non-friendly battles.
        if (gameResult.actMode == ActMode.None && !gameResult.isFriendlyBattle)
        {
            // A positive reward gets a "+" prefix; zero or a negative value shows the plain
            // number, e.g. -5 ends as "-5".
            DOTween.To(() => 0, x => { Medal = rewardMedal > 0 ? "+" + x : string.Empty + x; }, rewardMedal, animDuration);
            DisplayMedal = true;
            DisplayChest = IsWin ? true : false;
        }
        else
        {
            DisplayMedal = false;
            DisplayChest = false;
        }

        // On a win Result is blank and ResultColor is left unchanged; only draw and defeat set a
        // text and color.
        if (gameResultStat == 1)
        {
            Result = string.Empty;
            if (DisplayChest)
            {
                // A win with no chest means there was no room for one, so the label switches to
                // "ChestFull" and no icon is set.
                if (chest == null)
                {
                    HasChest = false;
                    ChestLabel = LanguageManager.GetValue("ChestFull");
                }
                else
                {
                    HasChest = true;
                    ChestLabel = LocalizeUtils.GetBattleChestName(chest.chestId);
                    ChestIcon = UIDataUtils.GetBattleChestSpriteName(chest.chestId);
                }
            }
            else
            {
                HasChest = false;
            }
        }
        else if (gameResultStat == 0)
        {
            Result = LanguageManager.GetValue("Draw");
            // Draw and defeat use the same color.
            ResultColor = new Color32(248, 92, 63, 255);
        }
        else
        {
            Result = LanguageManager.GetValue("Defeated");
            ResultColor = new Color32(248, 92, 63, 255);
        }
    }

    /// <summary>
    /// Tutorial battles return through the guide; every other battle goes through BackFromCommon.
    /// </summary>
    public void ClickBack()
    {
        if (TutorialMgr.Inst.IsWork)
        {
            BackFromTutorial();
        }
        else
        {
            BackFromCommon();
        }
    }

    public void ClickCamera()
    {
        // The share position is looked up by the current room's terrain name and passed, with the
        // same result object, to the share page.
        var config = CfgDataCollection.GetBattlefiledEtcCfgData(true);
        var sharePosition = config.GetSharePosition(MonoSingleton<GameRoomMgr>.Inst.TerrainName);

        PageMgr.ShowBasePage("GameOverSharePage", PageParam.Hash("GameResult", _gameResult, "SharePosition", sharePosition));
    }
    #endregion

    #region Binding Properties
    /// <summary>
    /// Each property below keeps its value in a readonly UIBinding field; its getter and setter
    /// only forward to GetValue and SetValue.
    /// </summary>
    private readonly UIBinding.BoolProperty _privateIsVipProperty = new UIBinding.BoolProperty();
    public bool IsVip
    {
        get { return _privateIsVipProperty.GetValue(); }
        set { _privateIsVipProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateIsActProperty = new UIBinding.BoolProperty();
    public bool IsAct
    {
        get { return _privateIsActProperty.GetValue(); }
        set { _privateIsActProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateShowScoreProperty = new UIBinding.BoolProperty();
    public bool ShowScore
    {
        get { return _privateShowScoreProperty.GetValue(); }
        set { _privateShowScoreProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateGoldLimitProperty = new UIBinding.BoolProperty();
    public bool GoldLimit
    {
        get { return _privateGoldLimitProperty.GetValue(); }
        set { _privateGoldLimitProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateScoreProperty = new UIBinding.Property<string>();
    public string Score
    {
        get { return _privateScoreProperty.GetValue(); }
        set { _privateScoreProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateSpoilsTextProperty = new UIBinding.Property<string>();
    public string SpoilsText
    {
        get { return _privateSpoilsTextProperty.GetValue(); }
        set { _privateSpoilsTextProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateResultProperty = new UIBinding.Property<string>();
    public string Result
    {
        get { return _privateResultProperty.GetValue(); }
        set { _privateResultProperty.SetValue(value); }
    }

    private readonly UIBinding.ColorProperty _privateResultColorProperty = new UIBinding.ColorProperty();
    public Color ResultColor
    {
        get { return _privateResultColorProperty.GetValue(); }
        set { _privateResultColorProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateMedalProperty = new UIBinding.Property<string>();
    public string Medal
    {
        get { return _privateMedalProperty.GetValue(); }
        set { _privateMedalProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateTankIconProperty = new UIBinding.Property<string>();
    public string TankIcon
    {
        get { return _privateTankIconProperty.GetValue(); }
        set { _privateTankIconProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateIsWinProperty = new UIBinding.BoolProperty();
    public bool IsWin
    {
        get { return _privateIsWinProperty.GetValue(); }
        set { _privateIsWinProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateHasChestProperty = new UIBinding.BoolProperty();
    public bool HasChest
    {
        get { return _privateHasChestProperty.GetValue(); }
        set { _privateHasChestProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateChestIconProperty = new UIBinding.Property<string>();
    public string ChestIcon
    {
        get { return _privateChestIconProperty.GetValue(); }
        set { _privateChestIconProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateRewardGoldProperty = new UIBinding.Property<string>();
    public string RewardGold
    {
        get { return _privateRewardGoldProperty.GetValue(); }
        set { _privateRewardGoldProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateVipGoldProperty = new UIBinding.Property<string>();
    public string VipGold
    {
        get { return _privateVipGoldProperty.GetValue(); }
        set { _privateVipGoldProperty.SetValue(value); }
    }

    private readonly UIBinding.IntProperty _privateRewardBluePrintProperty = new UIBinding.IntProperty();
    public int RewardBluePrint
    {
        get { return _privateRewardBluePrintProperty.GetValue(); }
        set { _privateRewardBluePrintProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateReputationValueProperty = new UIBinding.Property<string>();
    public string ReputationValue
    {
        get { return _privateReputationValueProperty.GetValue(); }
        set { _privateReputationValueProperty.SetValue(value); }
    }

    private readonly UIBinding.IntProperty _privatePvpBonusProperty = new UIBinding.IntProperty();
    public int PvpBonus
    {
        get { return _privatePvpBonusProperty.GetValue(); }
        set { _privatePvpBonusProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateChestLabelProperty = new UIBinding.Property<string>();
    public string ChestLabel
    {
        get { return _privateChestLabelProperty.GetValue(); }
        set { _privateChestLabelProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateIsResultProperty = new UIBinding.BoolProperty();
    public bool IsResult
    {
        get { return _privateIsResultProperty.GetValue(); }
        set { _privateIsResultProperty.SetValue(value); }
    }

    /// <summary>
    /// Exposed without a setter, so the collection instance stays fixed; OnCreate adds the player's
    /// side here.
    /// </summary>
    private readonly UIBinding.Collection<ScoreItemModel> _privateMyTeam = new UIBinding.Collection<ScoreItemModel>();
    public UIBinding.Collection<ScoreItemModel> MyTeam
    {
        get { return _privateMyTeam; }
    }

    private readonly UIBinding.Collection<ScoreItemModel> _privateOtherTeam = new UIBinding.Collection<ScoreItemModel>();
    /// <summary>
    /// Holds every scoreboard entry whose camp differs from the player tank's.
    /// </summary>
    public UIBinding.Collection<ScoreItemModel> OtherTeam
    {
        get { return _privateOtherTeam; }
    }

    private readonly UIBinding.Property<string> _privateGameModeProperty = new UIBinding.Property<string>();
    public string GameMode
    {
        get { return _privateGameModeProperty.GetValue(); }
        set { _privateGameModeProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplaySpoilsProperty = new UIBinding.BoolProperty();
    public bool DisplaySpoils
    {
        get { return _privateDisplaySpoilsProperty.GetValue(); }
        set { _privateDisplaySpoilsProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayChestProperty = new UIBinding.BoolProperty();
    public bool DisplayChest
    {
        get { return _privateDisplayChestProperty.GetValue(); }
        set { _privateDisplayChestProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayGoldProperty = new UIBinding.BoolProperty();
    public bool DisplayGold
    {
        get { return _privateDisplayGoldProperty.GetValue(); }
        set { _privateDisplayGoldProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayBlueprintProperty = new UIBinding.BoolProperty();
    public bool DisplayBlueprint
    {
        get { return _privateDisplayBlueprintProperty.GetValue(); }
        set { _privateDisplayBlueprintProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayMedalProperty = new UIBinding.BoolProperty();
    public bool DisplayMedal
    {
        get { return _privateDisplayMedalProperty.GetValue(); }
        set { _privateDisplayMedalProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayPvpBonusKillsProperty = new UIBinding.BoolProperty();
    public bool DisplayPvpBonusKills
    {
        get { return _privateDisplayPvpBonusKillsProperty.GetValue(); }
        set { _privateDisplayPvpBonusKillsProperty.SetValue(value); }
    }

    private readonly UIBinding.BoolProperty _privateDisplayActRewardProperty = new UIBinding.BoolProperty();
    public bool DisplayActReward
    {
        get { return _privateDisplayActRewardProperty.GetValue(); }
        set { _privateDisplayActRewardProperty.SetValue(value); }
    }



    /// <summary>
    /// Flips the result-info flag, which OnCreate resets to false.
    /// </summary>
    private void OnTapResultInfo()
    {
        IsResult = !IsResult;
    }

    private void HideTrainingCampUIElements()
    {
        // Only tutorial and training views hide these elements.
        if (!IsTrainingCampOrTutorial()) return;

        // The keys are labels only; the values are child paths searched under this page's
        // transform.
        var elements = new Dictionary<string, string>
        {
            { "Reputation",  "TopBKG/ReputationValue" },
            { "Share", "BottomBKG/Image" },
            { "ResultInfoButton", "BottomBKG/ResultInfoButton" },
        };
        foreach (var element in elements)
        {
            var t = transform.Find(element.Value);
            // A path that is not found is skipped rather than treated as an error.
            if (t != null)
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    private bool IsTrainingCampOrTutorial()
    {
        // Uses the same two conditions as the first two branches of Init.
        if (TutorialMgr.Inst.IsWork || BattleSetting.IsTraining)
        {
            return true;
        }

        return false;
    }

    private void BackFromCommon()
    {
        // Destroys the runtime sprite packer before leaving the scene.
        MonoSingletonAC<RuntimeSpriteMaker>.Inst.DestroyPacker();
        // Stores the finished battle's act mode in game-scope data before the level load starts.
        SGData.Put("lastPlayActMode2", _gameResult.actMode, SGData.DataScope.Game);

        LevelManager.LoadToLevel5();
    }

    private void BackFromTutorial()
    {
        BattleGuide.BackToGarage();
    }
    #endregion
}
