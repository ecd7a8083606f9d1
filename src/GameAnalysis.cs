/*
 * Records player activity as analytics events through the TalkingData SDK. Init loads a
 * GameAnalysisParams asset and starts the SDK, and Login binds a TDGAAccount for the current user.
 * Most reporting methods turn config ids into readable names through that asset, fill a parameter
 * dictionary and pass it to Event under a Chinese event name. Many methods share the static
 * Parameters dictionary, clearing and refilling it for each event. Methods that need name lookups
 * return early until Init has run, and consumption and charge reports also depend on the account
 * set by Login.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// TalkingData埋点分析_奇幻战舰
/// </summary>
public static partial class GameAnalysis
{
    /// <summary>
    /// 消费类型
    /// </summary>
    public enum ConsumeType
    {
        /// <summary>
        /// 购买头像
        /// </summary>
        购买头像,
        /// <summary>
        /// 购买坦克
        /// </summary>
        购买坦克,
        /// <summary>
        /// 购买限时涂装
        /// </summary>
        购买限时涂装,
        /// <summary>
        /// 购买永久涂装
        /// </summary>
        购买永久涂装,
        /// <summary>
        /// 升级坦克
        /// </summary>
        升级坦克,
        /// <summary>
        /// 购买高级帐号
        /// </summary>
        购买高级帐号,
        /// <summary>
        /// 购买道具
        /// </summary>
        购买道具,
        /// <summary>
        /// 升级科技
        /// </summary>
        升级科技,
        /// <summary>
        /// 升级组件
        /// </summary>
        升级组件,
        /// <summary>
        /// 购买武器
        /// </summary>
        购买武器,
        /// <summary>
        /// 购买炮塔
        /// </summary>
        购买炮塔,
        /// <summary>
        /// 购买炮管
        /// </summary>
        购买炮管,
        /// <summary>
        /// 购买装甲
        /// </summary>
        购买装甲,
        /// <summary>
        /// 创建战组
        /// </summary>
        创建战队,
        /// <summary>
        /// 扩容战组
        /// </summary>
        扩容战队,
        /// <summary>
        /// 购买金币包
        /// </summary>
        购买金币包,
        /// <summary>
        /// 购买幸运礼包
        /// </summary>
        购买幸运礼包,
        /// <summary>
        /// 购买每日精选
        /// </summary>
        购买每日精选,
        /// <summary>
        /// 付费加满燃油
        /// </summary>
        付费加满燃油,
        /// <summary>
        /// 提前开启战斗宝箱
        /// </summary>
        提前开启战斗宝箱,
        /// <summary>
        /// 付费改名
        /// </summary>
        付费改名,
        /// <summary>
        /// 加入活动模式
        /// </summary>
        加入活动模式
    }

    /// <summary>
    /// 战斗事件名字
    /// </summary>
    private enum BattleEventName
    {
        /// <summary>
        /// 普通对战
        /// </summary>
        普通对战,
        /// <summary>
        /// 友谊战
        /// </summary>
        友谊战,
        /// <summary>
        /// 经典挑战
        /// </summary>
        经典挑战,
        /// <summary>
        /// 终极挑战
        /// </summary>
        终极挑战,
        /// <summary>
        /// 赏金活动
        /// </summary>
        赏金活动
    }

    /// <summary>
    /// 奖励来源
    /// </summary>
    public enum RewardSource
    {
        /// <summary>
        /// 每日精选
        /// </summary>
        每日精选,
        /// <summary>
        /// 每日礼物
        /// </summary>
        每日礼物,
        /// <summary>
        /// 每日任务
        /// </summary>
        每日任务,
        /// <summary>
        /// 成就
        /// </summary>
        成就,
        /// <summary>
        /// 普通对战奖励
        /// </summary>
        普通对战奖励,
        /// <summary>
        /// 活动奖励
        /// </summary>
        活动模式奖励,
        /// <summary>
        /// 赏金模式阶段奖励
        /// </summary>
        赏金模式阶段奖励,
        /// <summary>
        /// IAP购买
        /// </summary>
        IAP购买,
        /// <summary>
        /// 运营活动
        /// </summary>
        运营活动,
        /// <summary>
        /// 购买幸运礼包
        /// </summary>
        购买幸运礼包,
        /// <summary>
        /// 任务宝箱
        /// </summary>
        任务宝箱,
        /// <summary>
        /// 战队宝箱
        /// </summary>
        战队宝箱,
        /// <summary>
        /// 战斗宝箱
        /// </summary>
        战斗宝箱,
        /// <summary>
        /// 赛季宝箱
        /// </summary>
        赛季宝箱,
        /// <summary>
        /// 升级奖励
        /// </summary>
        升级奖励
    }

    /// <summary>
    /// Guards Init so the SDK is started at most once per run.
    /// </summary>
    private static bool _inited = false;

    /// <summary>
    /// Null until Login runs. Consume, the account update in SetLevel, ChargeRequest and
    /// ChargeSuccess's report all check it first.
    /// </summary>
    private static TDGAAccount _account;

    /// <summary>
    /// The name lookup asset, assigned in Init. Every method that translates ids checks it for null
    /// and sends nothing before Init.
    /// </summary>
    private static GameAnalysisParams _gameAnalysisParams;

    /// <summary>
    /// Shared scratch dictionary reused by most event methods. Each method clears it before adding
    /// keys, so its contents only stay valid until the next report.
    /// </summary>
    private static readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

    /// <summary>
    /// Filled by GetExtraParams through the indexer, so repeated calls overwrite the same keys
    /// instead of throwing on duplicates.
    /// </summary>
    private static readonly Dictionary<string, object> ExtraParameters = new Dictionary<string, object>();

    /// <summary>
    /// 订单请求时间
    /// </summary>
    private static readonly Dictionary<string, int> RequestOrders = new Dictionary<string, int>();

    /// <summary>
    /// Last level passed to SetLevel. It starts at 0, so a first SetLevel(0) does nothing, and
    /// Login sets the account level without updating it.
    /// </summary>
    private static int _preLevel;

    /// <summary>
    ///SDK初始化
    /// </summary>
    public static void Init()
    {
        if (_inited)
            return;
        // The flag is set before the asset loads and the SDK starts, so any second call returns at
        // once.
        _inited = true;
        _gameAnalysisParams = Loader.ScriptableConfigLoader<GameAnalysisParams>("GameAnalysisParams");
        // Starts the SDK with the app id from the loaded asset and the game's channel id, then
        // turns off verbose SDK logging.
        TalkingDataGA.OnStart(_gameAnalysisParams.AppId, GameConfig.ChannelId);
        TalkingDataGA.SetVerboseLogDisabled();
    }

    /// <summary>
    /// 登录
    /// </summary>
    public static void Login()
    {
        // Binds the analytics account to the user id, then copies the profile alias and current
        // level onto it.
        _account = TDGAAccount.SetAccount(Identifys.UserId);
        _account.SetAccountName(UserProfile.Inst.UserAlias);
        _account.SetLevel(UserProfile.Inst.Level);
    }

    /// <summary>
    /// 设置用户等级
    /// </summary>
    /// <param name="level"></param>
    public static void SetLevel(int level)
    {
        // Skips repeats, so 5 then 5 sends once. The value is remembered even while there is no
        // account, so a level set before Login is not sent again later.
        if (_preLevel == level)
            return;
        _preLevel = level;

        if (_account != null)
        {
            _account.SetLevel(level);
        }
    }

    /// <summary>
    /// 玩家消费事件
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="consumeType"></param>
    /// <param name="cost"></param>
    public static void Consume(string itemName, ConsumeType consumeType, Cost cost)
    {
        // Nothing is recorded without the name asset, without an account, or when cost.Value is
        // zero or negative.
        if (_gameAnalysisParams == null)
            return;


        if (_account != null)
        {
            if (cost.Value > 0)
            {
                Parameters.Clear();
                // These names are set only by the branches that parse composite ids. The later
                // single-item events and max-level checks read them, and they stay null for the
                // other types.
                string coatName = null;
                string tankName = null;
                string weaponName = null;
                string turretName = null;
                string barrelName = null;
                string subassemblyName = null;
                string techName = null;
                string techLevel = null;
                string techLevelMax = null;
                // Each branch replaces the raw id in itemName with display names from the asset.
                // Composite ids are split on '-', so a part that itself holds '-' shifts the
                // fields, and too few parts throws IndexOutOfRangeException. For example,
                // permanent coat "T1-C2" becomes GetTankName("T1") + "-" + GetCoatName("C2").
                if (consumeType == ConsumeType.购买幸运礼包)
                {
                    itemName = _gameAnalysisParams.GetLuckGiftName(itemName);
                }
                else if (consumeType == ConsumeType.购买坦克)
                {
                    itemName = _gameAnalysisParams.GetTankName(itemName);
                }
                else if (consumeType == ConsumeType.购买高级帐号)
                {
                    itemName = _gameAnalysisParams.GetVipName(itemName);
                }
                else if (consumeType == ConsumeType.购买金币包)
                {
                    itemName = _gameAnalysisParams.GetGoldPackName(itemName);
                }
                else if (consumeType == ConsumeType.购买武器)
                {
                    //itemName:坦克名字-武器名字
                    string[] infos = itemName.Split('-');
                    // The weapon's first part goes through GetTankTypeName rather than
                    // GetTankName.
                    weaponName = _gameAnalysisParams.GetWeaponName(infos[1]);
                    itemName = _gameAnalysisParams.GetTankTypeName(infos[0]) + "-" + weaponName;
                }
                else if (consumeType == ConsumeType.购买道具)
                {
                    itemName = _gameAnalysisParams.GetPropName(itemName);
                }
                else if (consumeType == ConsumeType.购买永久涂装)
                {
                    //itemName:坦克名字-涂装名字
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    coatName = _gameAnalysisParams.GetCoatName(infos[1]);
                    itemName = tankName + "-" + coatName;
                }
                else if (consumeType == ConsumeType.购买限时涂装)
                {
                    //itemName:坦克名字-涂装名字-涂装时间
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    coatName = _gameAnalysisParams.GetCoatName(infos[1]);
                    itemName = tankName + "-" + coatName + "-" + _gameAnalysisParams.GetCoatTimeName(infos[2]);
                }
                else if (consumeType == ConsumeType.购买炮管)
                {
                    //itemName:坦克名字-炮管名字
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    barrelName = _gameAnalysisParams.GetBarrelName(infos[1]);
                    itemName = tankName + "-" + barrelName;
                }
                else if (consumeType == ConsumeType.购买炮塔)
                {
                    //itemName:坦克名字-炮塔名字
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    turretName = _gameAnalysisParams.GetTurretName(infos[1]);
                    itemName = tankName + "-" + turretName;
                }
                else if (consumeType == ConsumeType.购买装甲)
                {
                    // For armour, the whole itemName is looked up as a tank id.
                    itemName = _gameAnalysisParams.GetTankName(itemName);
                }
                else if (consumeType == ConsumeType.升级组件)
                {
                    //itemName:坦克名字-组件名字-组件等级-组件最大等级
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    subassemblyName = _gameAnalysisParams.GetSubassemblyName(infos[1]);
                    // Levels stay raw strings and are later compared as strings for the max-level
                    // event, so "5" and "05" would not match.
                    techLevel = infos[2];
                    techLevelMax = infos[3];
                    // The max level is parsed but left out of the reported name.
                    itemName = tankName + "-" + subassemblyName + "-" + techLevel;
                }
                else if (consumeType == ConsumeType.升级科技)
                {
                    //itemName:坦克名字-组件名字-科技名字-科技等级-科技最大等级
                    string[] infos = itemName.Split('-');
                    tankName = _gameAnalysisParams.GetTankName(infos[0]);
                    subassemblyName = _gameAnalysisParams.GetSubassemblyName(infos[1]);
                    techName = _gameAnalysisParams.GetTechType(infos[2]);
                    techLevel = infos[3];
                    techLevelMax = infos[4];
                    itemName = tankName + "-" + subassemblyName + "-" + techName+"-"+techLevel;
                }
                // An enum's ToString gives the Chinese member name. It is used as the 消耗类型 value,
                // as the prefix of 细节 and as the purchase name below.
                var name = consumeType.ToString();
                // 细节 joins the type and the translated item, for example "购买坦克_" followed by the
                // tank's display name.
                Parameters.Add("细节", name + "_" + itemName);
                Parameters.Add("消耗类型", name);
                Parameters.Add("虚拟货币类型", cost.CostType.ToString());
                // Only JB, ZS and LJ add a count key; any other cost type is recorded only through
                // 虚拟货币类型.
                if (cost.CostType == CostType.JB)
                {
                    Parameters.Add("消耗金币数", cost.Value);
                }
                else if (cost.CostType == CostType.ZS)
                {
                    Parameters.Add("消耗钻石数", cost.Value);
                }
                else if (cost.CostType == CostType.LJ)
                {
                    Parameters.Add("消耗零件数", cost.Value);
                }

                // 增加总消费事件
                Event("总消费事件", Parameters);

                // 增加单项消费事件
                if (consumeType == ConsumeType.付费加满燃油 ||
                    consumeType == ConsumeType.提前开启战斗宝箱)
                {
                    // These single-item events reuse the dictionary just sent as the total
                    // consumption event, so they carry identical parameters.
                    Event(consumeType, Parameters);
                }
                else if (consumeType == ConsumeType.付费改名)
                {
                    Event(consumeType, Parameters);
                }
                else if (consumeType == ConsumeType.创建战队 ||
                         consumeType == ConsumeType.扩容战队)
                {
                    Event(consumeType, Parameters);
                }
                else if (consumeType == ConsumeType.购买永久涂装)
                {
                    //购买永久涂装事件
                    ConsumeCoat(coatName, true);
                }
                else if (consumeType == ConsumeType.购买限时涂装)
                {
                    //购买限时涂装事件
                    ConsumeCoat(coatName, false);
                }
                else if (consumeType == ConsumeType.升级组件)
                {
                    //满级事件
                    if (techLevel == techLevelMax)
                    {
                        // Fires only when the upgraded level string equals the max string. For
                        // example, infos[2]="10" and infos[3]="10" gives tank-component under 名称.
                        Event("组件满级", new Dictionary<string, object>()
                        {
                            {"名称", tankName + "-" + subassemblyName}
                        });
                    }
                }
                else if (consumeType == ConsumeType.升级科技)
                {
                    //满级事件
                    if (techLevel == techLevelMax)
                    {
                        Event("科技满级", new Dictionary<string, object>()
                        {
                            {"名称", tankName + "-" + subassemblyName + "-" + techName}
                        });
                    }
                }


                //TDGA 虚拟货币消费事件：在道具或游戏服务因充值虚拟货币而获得时调用，在客户端记录虚拟货币（例如金币、银币等）的消费情况。
                if (cost.CostType == CostType.ZS)
                {
                    // Only diamond spending goes to TDGAItem.OnPurchase, as one unit priced at
                    // cost.Value. It is keyed by the consume type name, not the item.
                    TDGAItem.OnPurchase(name, 1, cost.Value);
                }
            }
        }
    }
    /// <summary>
    /// 获取额外参数
    /// </summary>
    /// <returns></returns>
    private static Dictionary<string, object> GetExtraParams()
    {
        //等级
        ExtraParameters["等级区间(5)"] = GetLevelInterval(UserProfile.Inst.Level);
        //联赛
        var medal = ProfileMgr.TankMedalProfile.GetMedal();
        // The league level comes from the player's medal through the league config, and is
        // reported as, for example, "League_3".
        var data = CfgDataCollection.GetLeagueCfgData();
        int leagueLevel = data.GetLevel(medal);
        ExtraParameters["联赛级别"] = "League_" + leagueLevel;
        //钻石区间
        ExtraParameters["钻石区间(100)"] = GetCostInterval(ProfileMgr.PlayerWallet.Diamond);
        //金币区间
        ExtraParameters["金币区间(100)"] = GetCostInterval(ProfileMgr.PlayerWallet.Gold);
        //零件区间
        ExtraParameters["零件区间(10)"] = GetCostInterval(ProfileMgr.PlayerWallet.Metal, 10);
        // Returns the shared dictionary itself, so the caller holds a live reference that the next
        // call overwrites.
        return ExtraParameters;
    }

    /// <summary>
    /// 购买涂装
    /// </summary>
    /// <param name="coatName"></param>
    /// <param name="isPermanent"></param>
    private static void ConsumeCoat(string coatName, bool isPermanent)
    {
        // Nothing is sent when the coat name was never parsed. It runs after Consume has already
        // sent its events, because it clears the shared Parameters.
        if (coatName == null)
            return;
        Parameters.Clear();
        Parameters.Add("名称", coatName);
        Parameters.Add("类型", isPermanent ? "永久" : "限时");
        Event("购买涂装事件", Parameters);
    }

    /// <summary>
    /// 获取消费区间
    /// </summary>
    /// <param name="diamond"></param>
    /// <param name="step"></param>
    /// <returns></returns>
    private static string GetCostInterval(int diamond, int step = 100)
    {
        // Builds a bucket label for a value using integer division. For example, 250 with step 100
        // gives low 200 raised to 201 and up 300, so the label is "201-300". A value of 0 gives
        // "0-100", because the low end is only raised when it is above zero.
        var lowValue = diamond / step * step; //向下取整
        if (lowValue > 0)
        {
            lowValue += 1;
        }

        var upValue = (diamond / step + 1) * step; //向上取整
        return lowValue + "-" + upValue;
    }


    /// <summary>
    /// 获取等级区间
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private static string GetLevelInterval(int level)
    {
        // Uses buckets of 5. For example, level 12 gives "11-15".
        return GetCostInterval(level, 5);
    }

    /// <summary>
    /// 击败框奖励事件
    /// </summary>
    /// <param name="gold"></param>
    public static void RewardInGameOver(int gold)
    {
        // Reports gold only when it is positive and the battle is a plain one with ActMode.None.
        // Activity modes report nothing here.
        if (gold > 0)
        {
            if (BattleSetting.ActMode == ActMode.None)
            {
                //普通对战模式击败敌人奖励
                RewardJB(gold, RewardSource.普通对战奖励);
            }
        }
    }

    /// <summary>
    /// 游戏内获得钻石事件
    /// </summary>
    /// <param name="num"></param>
    public static void RewardZS(int num, RewardSource rewardSource)
    {
        // The source name is both the 来源 value and a key holding the amount. For example,
        // RewardZS(50, 成就) sends 来源=成就, 总数=50, 成就=50.
        string source = rewardSource.ToString();

        Parameters.Clear();
        Parameters.Add("来源", source);
        Parameters.Add("总数", num);
        Parameters.Add(source, num);

        Event("奖励钻石", Parameters);
    }

    /// <summary>
    /// 游戏内获得金币事件
    /// </summary>
    /// <param name="num"></param>
    public static void RewardJB(int num, RewardSource rewardSource)
    {
        // Same layout as RewardZS, under the gold reward event.
        string source = rewardSource.ToString();

        Parameters.Clear();
        Parameters.Add("来源", source);
        Parameters.Add("总数", num);
        Parameters.Add(source, num);

        Event("奖励金币", Parameters);
    }

    /// <summary>
    /// 游戏内获得零件事件
    /// </summary>
    /// <param name="num"></param>
    public static void RewardLJ(int num, RewardSource rewardSource)
    {
        // Same layout as RewardZS, under the parts reward event.
        string source = rewardSource.ToString();

        Parameters.Clear();
        Parameters.Add("来源", source);
        Parameters.Add("总数", num);
        Parameters.Add(source, num);

        Event("奖励零件", Parameters);
    }

    /// <summary>
    /// 游戏内获得蓝图事件
    /// </summary>
    public static void RewardBluePrint(string tankId, int num, RewardSource rewardSource)
    {
        if (_gameAnalysisParams == null)
            return;

        string source = rewardSource.ToString();
        // The amount goes under the tank's display name plus "_数量", and no 总数 key is added.
        string tankName = _gameAnalysisParams.GetTankName(tankId);

        Parameters.Clear();
        Parameters.Add("来源", source);
        Parameters.Add(tankName + "_数量", num);
        Parameters.Add(source, num);

        Event("奖励蓝图", Parameters);
    }

    /// <summary>
    /// 签到事件
    /// </summary>
    /// <param name="isRegister"></param>
    /// <param name="day"></param>
    public static void SignInEvent(bool isRegister, int day)
    {
        Parameters.Clear();
        // For example, a registration sign-in on day 3 is "新手签到_3", and otherwise it is "七日签到_3".
        Parameters.Add("类型",
            (isRegister ? "新手签到_" + day : "七日签到_" + day));
        Event("签到", Parameters);
    }

    /// <summary>
    /// 完成训练营事件
    /// </summary>
    /// <param name="index"></param>
    public static void CompletedTrainingCamp(int index)
    {
        Parameters.Clear();
        // The stage index is appended to the name, for example "完成训练营阶段_2".
        Parameters.Add("名称", "完成训练营阶段_" + index);
        Event("完成训练营", Parameters);
    }

    /// <summary>
    /// 完成成就
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    public static void CompleteAchievement(string id, int index)
    {
        if (_gameAnalysisParams == null)
            return;
        Parameters.Clear();
        // The name is the achievement's display name for the given id plus "-" and the index.
        // AnalyseHelper passes the achievement tag and its 1-based position.
        Parameters.Add("名称", _gameAnalysisParams.GetAchievementName(id) + "-" + index);
        Event("完成成就", Parameters);
    }

    /// <summary>
    /// 完成每日任务
    /// </summary>
    /// <param name="id"></param>
    public static void CompleteDailyMission(string id)
    {
        if (_gameAnalysisParams == null)
            return;
        Parameters.Clear();
        // The name is whatever the asset returns for the task id passed in.
        Parameters.Add("名称", _gameAnalysisParams.GetDailyMissionName(id));
        Event("完成每日任务", Parameters);
    }
    /// <summary>
    /// 完成运营活动
    /// </summary>
    /// <param name="id"></param>
    public static void CompleteOperationalActivity(string id, string time)
    {
        if (_gameAnalysisParams == null)
            return;
        Parameters.Clear();
        // The time is appended in parentheses only when it is non-empty, for example
        // "<name>(<time>)". A null or empty time adds nothing.
        Parameters.Add("名称", _gameAnalysisParams.GetOperationalName(id) + (string.IsNullOrEmpty(time) ? string.Empty : "(" + time + ")"));
        Event("完成运营活动", Parameters);
    }

    /// <summary>
    /// 战斗次数事件
    /// </summary>
    public static void Battle(GameMode gameMode, ActMode actMode, bool isFriendlyBattle)
    {
        // Checks run in order: friendly, bounty, classic, final, then plain 3v3. The first match
        // sends a parameterless event and returns, so a friendly battle is never counted as an
        // activity mode. ActMode.None with any other game mode sends nothing.
        if (isFriendlyBattle)
        {
            Event(BattleEventName.友谊战.ToString());
            return;
        }

        if (actMode == ActMode.Bounty)
        {
            Event(BattleEventName.赏金活动.ToString());
            return;
        }

        if (actMode == ActMode.Classic3v3)
        {
            Event(BattleEventName.经典挑战.ToString());
            return;
        }

        if (actMode == ActMode.Final3v3)
        {
            Event(BattleEventName.终极挑战.ToString());
            return;
        }

        if (actMode == ActMode.None && gameMode == GameMode.TeamBattle_3V3)
        {
            Event(BattleEventName.普通对战.ToString());
        }
    }

    /// <summary>
    /// 消费类型事件
    /// </summary>
    /// <param name="eventName"></param>
    private static void Event(ConsumeType eventName, Dictionary<string, object> parameters = null)
    {
        // Sends a consume type under its enum member name as the event name.
        Event(eventName.ToString(), parameters);
    }

    /// <summary>
    /// 捐赠图纸
    /// </summary>
    /// <param name="tankId"></param>
    public static void DonationEvent(string tankId)
    {
        if (_gameAnalysisParams == null)
            return;

        Parameters.Clear();
        // Records the donated tank's display name.
        Parameters.Add("名称", _gameAnalysisParams.GetTankName(tankId));
        Event("捐赠蓝图", Parameters);
    }

    /// <summary>
    /// 请求图纸事件
    /// </summary>
    /// <param name="tankId"></param>
    public static void DonationRequestEvent(string tankId)
    {
        if (_gameAnalysisParams == null)
            return;

        Parameters.Clear();
        // Records the requested tank's display name.
        Parameters.Add("名称", _gameAnalysisParams.GetTankName(tankId));
        Event("请求蓝图", Parameters);
    }

    /// <summary>
    /// IAP购买事件
    /// </summary>
    /// <param name="iapProduct"></param>
    public static void IAPPurchaseEvent(IAPProduct iapProduct)
    {
        if (_gameAnalysisParams == null)
            return;

        Parameters.Clear();
        // The pack label is the IAP display name with its price in yuan, for example "<name>(6元)".
        Parameters.Add("包名",
            String.Format("{0}({1}元)", _gameAnalysisParams.GetIapName(iapProduct.id), iapProduct.price_CN));
        Event("IAP购买", Parameters);
    }

    public static void LeagueEvent(int level)
    {
        if (_gameAnalysisParams == null)
            return;

        // An event is sent only when the asset returns a name. It uses its own dictionary and
        // leaves Parameters untouched.
        var levelName = _gameAnalysisParams.GetLeagueName(level);
        if (levelName != null)
        {
            Event("进入联赛事件", new Dictionary<string, object>()
            {
                {"级别", levelName},
            });
        }
    }

    public static void OpenChestEvent(int id)
    {
        if (_gameAnalysisParams == null)
            return;

        // A null chest name sends nothing. A fresh dictionary is used, as in LeagueEvent.
        var name = _gameAnalysisParams.GetChestName(id);
        if (name != null)
        {
            Event("打开宝箱", new Dictionary<string, object>()
            {
                {"名称", name},
            });
        }
    }

    public static void ChargeRequest(
        IAPProduct iapProduct
        , string orderId
        , double currencyAmount
        , string currencyType
        , double virtualAmount
        , string paymentType)
    {
        if (_account != null)
        {
            // Only the first request time per order id is kept. The time is real seconds since
            // startup rounded up, and a repeated request does not reset it.
            if (!RequestOrders.ContainsKey(orderId))
            {
                RequestOrders.Add(orderId, Mathf.CeilToInt(Time.realtimeSinceStartup));
            }

            // Uses the same "<name>(<price>元)" label format as IAPPurchaseEvent.
            var goodsName = String.Format("{0}({1}元)", _gameAnalysisParams.GetIapName(iapProduct.id), iapProduct.price_CN);

            TDGAVirtualCurrency.OnChargeRequest(orderId, goodsName, currencyAmount, currencyType, virtualAmount,
                paymentType);
        }
    }

    /// <summary>
    /// An iterator, so nothing runs until a caller enumerates it, for example as a coroutine. An
    /// unknown order id is reported without waiting.
    /// </summary>
    public static IEnumerator ChargeSuccess(string orderId)
    {
        if (RequestOrders.ContainsKey(orderId))
        {
            // Floor of now minus the stored ceiling. For example, a request at 10.2s is stored as
            // 11, and success at 13.7s gives 13-11=2; with a wait of 5, it waits 3 real seconds
            // before reporting.
            var interval = Mathf.FloorToInt(Time.realtimeSinceStartup) - RequestOrders[orderId];
            if (interval < _gameAnalysisParams.ChargeSuccessWaitingTime)
            {
                var waitTime = _gameAnalysisParams.ChargeSuccessWaitingTime - interval;
                yield return Yielders.GetWaitForSecondsRealtime(waitTime);
            }
        }

        //TDG 游戏或服务充值成功时调用，针对不同的充值方式，实现方法略有差异。
        if (_account != null)
        {
            // The account is checked after any wait, so the report depends on the account existing
            // at that moment.
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }

    /// <summary>
    /// 发奖
    /// </summary>
    /// <param name="chestContent"></param>
    public static void RewardData(List<RewardContentItem> chestContent, RewardSource rewardSource)
    {
        // Forwards each item to the single-item overload with the same source.
        foreach (var item in chestContent)
        {
            RewardData(item, rewardSource);
        }
    }

    public static void RewardData(RewardContentItem chestContent, RewardSource rewardSource)
    {
        // k1 selects the report: JB goes to RewardJB, ZS to RewardZS, LJ to RewardLJ, and LT to
        // RewardBluePrint with k2 as the tank id. Any other kind is ignored.
        switch (chestContent.k1)
        {
            case "JB":
                RewardJB(chestContent.amount, rewardSource);
                break;
            case "ZS":
                RewardZS(chestContent.amount, rewardSource);
                break;
            case "LJ":
                RewardLJ(chestContent.amount, rewardSource);
                break;
            case "LT":
                RewardBluePrint(chestContent.k2, chestContent.amount, rewardSource);
                break;
            default:
                break;
        }
    }
}
