/*
 * Holds the tables that turn game ids and codes into Chinese display names, plus two free
 * settings, as one Unity asset created from the Assets menu. Each table is a private serialized
 * field whose initializer gives its entries, so an asset's saved data may differ from what is
 * listed here. Every Get method reads one table: it checks the key with ContainsKey and then reads
 * it with the indexer. On a miss it logs through Debug.LogError and falls back: string-keyed
 * lookups return the id they were given, and the two int-keyed lookups return null. The tables
 * share no state, so the methods can be called in any order.
 */
using UnityEngine;

///<summary>
/// Game的静态参数.<br/>
/// 注意: 这些参数不会影响游戏流程.
///</summary>
[CreateAssetMenu(fileName = "GameAnalysisParams.asset", menuName = "GameAnalysisParams", order = 2100)]
public class GameAnalysisParams : ScriptableObject
{
    /// <summary>
    /// Achievement codes mapped to titles; GetAchievementName reads it. The LT, MT, HT and TD
    /// endings on the Ki keys are the same codes that _tankTypeNames uses.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _achievementNames = new StringStringDictionary
    {
        { "Tutorial", "初出茅庐" },
        { "Newbie", "新兵入伍" },
        { "LevA", "初级炮手" },
        { "LevB", "中级坦克手" },
        { "LevC", "高级坦克手" },
        { "League", "联赛入围" },
        { "Bp", "蓝图大亨" },
        { "TKCnt", "钢铁洪流" },
        { "TKCntXY", "巨人猎手" },
        { "TKCntSS", "猛兽猎手" },
        { "TKCntCQ", "精英猎手" },
        { "Tech", "火力全开" },
        { "KiLT", "轻坦杀手" },
        { "KiMT", "中坦杀手" },
        { "KiHT", "重坦克星" },
        { "KiTD", "坦克歼击车克星" },
        { "Dmg", "大口径" },
        { "ArmCnt", "坚固装甲" },
        { "WinCnt", "战无不胜" },
        { "ChestCnt", "任务达人" },
    };

    /// <summary>
    /// Barrel keys take the form "&lt;tankId&gt;-&lt;n&gt;", and every prefix used here is a key of
    /// _tankNames; for example, "161-2" is a barrel of tank "161". The numbers after the dash have
    /// gaps: there is no "6-2" or "21-3", so GetBarrelName("6-2") logs and returns "6-2".
    /// </summary>
    [SerializeField]
    private StringStringDictionary _barrelNames = new StringStringDictionary
    {
        { "1-1", "57毫米炮97型" },
        { "1-2", "45毫米20K" },
        { "1-3", "47毫米火炮1型" },
        { "6-1", "3.7厘米战车炮36 L/46.5型" },
        { "6-3", "5厘米战车炮38 L/42型" },
        { "6-4", "7.5厘米战车炮37 L/24型" },
        { "6-5", "5厘米战车炮39 L/60型" },
        { "101-1", "QF 2磅炮X型" },
        { "101-2", "QF 2磅炮X-B型" },
        { "101-3", "OQF 3英寸榴弹炮I型" },
        { "15-1", "7.5厘米突击炮40 L/43型" },
        { "15-2", "7.5厘米反坦克炮39 L/48型" },
        { "15-3", "10.5厘米突击榴弹炮42 L/28型" },
        { "15-4", "7.5厘米反坦克炮42 L/70型" },
        { "21-1", "3.7厘米战车炮38(t) L/47型" },
        { "21-2", "4.7厘米战车炮38(t) L/43型 " },
        { "21-4", "5厘米战车炮39 L/60型" },
        { "121-1", "76毫米S-54S" },
        { "121-2", "122毫米M-30S" },
        { "121-3", "85毫米D-5S" },
        { "121-4", "85毫米D5S-85BM" },
        { "26-1", "76毫米L-11" },
        { "26-2", "76毫米F-34" },
        { "26-3", "57毫米ZiS-4" },
        { "26-4", "76毫米S-54" },
        { "31-1", "QF 2磅炮X型" },
        { "31-2", "OQF 3英寸榴弹炮I型" },
        { "31-3", "QF 6磅炮III型" },
        { "31-4", "QF 6磅炮V型" },
        { "31-5", "75毫米主炮V型" },
        { "31-6", "75毫米维克斯HV" },
        { "131-1", "5厘米战车炮39 L/60型" },
        { "131-2", "7.5厘米战车炮37 L/24型" },
        { "131-3", "7.5厘米战车炮40 L/43型" },
        { "131-4", "7.5厘米战车炮40 L/48型" },
        { "131-5", "10.5厘米战车炮42 L/28型" },
        { "41-1", "76毫米ZiS-5" },
        { "41-2", "122毫米U-11" },
        { "41-3", "57毫米413工程" },
        { "41-4", "85毫米F-30" },
        { "45-1", "75毫米主炮M3型" },
        { "45-2", "105毫米主炮M4型" },
        { "45-3", "76毫米主炮M1A1型" },
        { "141-1", "3英寸反坦克炮M7型" },
        { "141-2", "76毫米反坦克炮M1A1型" },
        { "141-3", "76毫米反坦克炮M1A2型" },
        { "141-4", "90毫米反坦克炮M3型" },
        { "201-1", "7.5厘米战车炮40 L/48型" },
        { "201-2", "10.5厘米战车炮42 L/28型" },
        { "201-3", "7.5厘米战车炮42 L/70型" },
        { "201-4", "7.5/5.5厘米火炮 0725型" },
        { "201-5", "8.8厘米战车炮36 L/56型" },
        { "53-1", "QF 6磅炮III型" },
        { "53-2", "3.7英寸榴弹炮" },
        { "53-3", "QF 6磅炮V型" },
        { "53-4", "75毫米V型" },
        { "53-5", "75毫米维克斯HV" },
        { "151-1", "76毫米S-54" },
        { "151-2", "122毫米U-11" },
        { "151-3", "85毫米ZiS S-53" },
        { "151-4", "85毫米D5T-85BM" },
        { "61-1", "75毫米主炮M3型" },
        { "61-2", "105毫米主炮M4型" },
        { "61-3", "76毫米主炮M1A1型" },
        { "61-4", "76毫米主炮M1A2型" },
        { "66-1", "3英寸主炮M7型" },
        { "66-2", "76毫米主炮M1A1型" },
        { "66-3", "76毫米主炮M1A2型" },
        { "66-4", "90毫米主炮M3型" },
        { "161-1", "10.5厘米战车炮42 L/28型" },
        { "161-2", "7.5厘米战车炮42 L/70型" },
        { "161-3", "8.8厘米战车炮36 L/56型" },
        { "161-4", "8.8厘米战车炮43 L/71型" },
        { "165-1", "7.5厘米战车炮42 L/70型" },
        { "165-2", "8.8厘米战车炮36 L/56型" },
        { "165-3", "10.5厘米战车炮45 L/52型" },
        { "165-4", "8.8厘米战车炮43 L/71型" },
        { "169-1", "85毫米D-5T" },
        { "169-2", "100毫米D10T" },
        { "169-3", "85毫米D5T-85BM" },
        { "169-4", "122毫米D-2-5T" },
        { "169-5", "122毫米D-25T" },
        { "71-1", "76毫米主炮M1A1型" },
        { "71-2", "76毫米主炮M1A2型" },
        { "71-3", "105毫米主炮M4型" },
        { "71-4", "90毫米主炮M3型" },
        { "173-1", "85毫米ZiS S-53" },
        { "173-2", "85毫米D5T-85BM" },
        { "173-3", "100毫米D10T" },
        { "173-4", "100毫米LB-1" },
        { "173-5", "122毫米D-25-44" },
    };

    /// <summary>
    /// Coat ids come in separate numeric bands (1–4, 21–31, 51–60, 101–103). An id that falls
    /// between bands, such as "5", is not found.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _coatNames = new StringStringDictionary
    {
        { "1", "丛林" },
        { "2", "沙漠" },
        { "3", "雨林" },
        { "4", "雪地" },
        { "21", "长吻鳄" },
        { "22", "鬣蜥" },
        { "23", "美洲豹" },
        { "24", "旗鱼" },
        { "25", "山猫" },
        { "26", "狂狼" },
        { "27", "金蝎" },
        { "28", "变色龙" },
        { "29", "犀牛" },
        { "30", "北极狐" },
        { "31", "忍者鲨" },
        { "51", "胡狼" },
        { "52", "角蜥" },
        { "53", "猿面" },
        { "54", "蝰蛇" },
        { "55", "猛虎" },
        { "56", "毒液" },
        { "57", "花豹" },
        { "58", "岩蟒" },
        { "59", "火龙" },
        { "60", "电鳐" },
        { "101", "暴走火鸡" },
        { "102", "圣诞麋鹿" },
        { "103", "中国红" },
    };

    /// <summary>
    /// Duration keys start at "0" here, while _vipNames starts at "1". The same-looking id
    /// therefore picks a different entry in each table: "1" is 7 days here and 1 day in _vipNames.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _coatTimeNames = new StringStringDictionary
    {
        { "0", "1天"},
        { "1", "7天"},
        { "2", "30天"}
    };

    /// <summary>
    /// Mission codes, some with _PT, _XY, _SS or _CQ variants that each need their own entry. XYGBD
    /// and XYFHCJD share one label, so a displayed name cannot be traced back to a single code.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _dailyMissionName = new StringStringDictionary
    {
        {"YDXZ","赢得勋章"},{"JHTK","击毁坦克"},
        {"SJLT","收集蓝图"},{"SJLT_PT","收集普通蓝图"},{"SJLT_XY","收集稀有蓝图"},{"SJLT_SS","收集史诗蓝图"},
        {"SJLT_CQ","收集传奇蓝图"},{"SJLJ","收集零件"},{"ZCSH","伤害"},{"DKZDBX","开箱达人"},{"YD_3v3","英勇善战"},
        {"JZLT","捐赠蓝图"},{"DZ_3v3","不论胜负"}, {"ZJSJ","组件升级"},{"MKSJ","模块升级"},{"TKSJ","坦克升级"},
        {"LT_YD_3v3","身手敏捷"},{"MT_YD_3v3","中坦达人"},{"HT_YD_3v3","重坦出击！"}, {"TD_YD_3v3","坦克杀手"},
        {"YD_3v3_PT","平凡的胜利"},{"YD_3v3_XY","稀有坦克达人"},{"YD_3v3_SS","史诗之战"},{"YD_3v3_CQ","传奇王者"},
        {"XYGBD","消耗弹药"},{"XYFHCJD","消耗弹药"},{"SYDJ","使用道具"},
    };

    /// <summary>
    /// Gold pack ids "1" to "3"; any other id falls back to itself in GetGoldPackName.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _goldPackNames = new StringStringDictionary
    {
        { "1", "一小捧金币"},
        { "2", "一堆金币"},
        { "3", "一大堆金币"}
    };

    /// <summary>
    /// Keyed "51" to "53" as strings; the same numbers appear as int keys of the IAP chests in
    /// _chestNames.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _luckGiftNames = new StringStringDictionary
    {
        { "51", "精英补给箱" },
        { "52", "全明星补给箱"},
        { "53", "超级传奇补给箱"}
    };

    /// <summary>
    /// Event and activity codes mapped to names. Several codes share a label; the Exchange codes,
    /// for example, all map to the same text. Names are for display only and cannot be used to find
    /// a code.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _operationalName = new StringStringDictionary
    {
        { "RegisterReward", "新兵入伍" },
        { "DailyLogin", "日常补给" },
        { "DailyPeriod", "在线福利" },
        { "GiftCode", "礼包码" },
        { "DailyShare", "分享游戏" },
        { "DiamondBigFight", "钻石" },
        { "GoldBigFight", "金币" },
        { "SumCharge", "周末特惠" },
        { "SumConsume", "假期欢乐多" },
        { "NationalDaySumFight", "公测战斗" },
        { "NationalDayDailyFight", "国庆阅兵" },
        { "NationalDayLogin", "欢度国庆" },
        { "NationalDayDailyRecharge", "每日充值" },
        { "DoubleNinthLogin", "重阳登录" },
        { "DoubleNinthDailyConsume", "佳节又重阳" },
        { "Halloween", "万圣节" },
        { "HalloweenDailyFight", "捣蛋无罪" },
        { "HalloweenLogin", "万圣有礼" },
        { "HalloweenDailyConsume", "万圣消耗" },
        { "HalloweenExchange", "限时兑换" },
        { "D1111SumFight", "开黑总动员" },
        { "D1111Login", "登录送好礼" },
        { "D1111DailyRecharge", "充值特惠" },
        { "Thanksgiving", "感恩节" },
        { "ThanksgivingSumFight", "战斗不息" },
        { "ThanksgivingLogin", "感恩有你" },
        { "ThanksgivingSumRecharge", "黑色星期五" },
        { "ThanksgivingDailyConsume", "浓情感恩" },
        { "ThanksgivingShare", "感恩分享" },
        { "ThanksgivingExchange", "限时兑换" },
        { "D1212SumFight", "赛季冲榜" },
        { "D1212Login", "纵情双十二" },
        { "D1212DailyRecharge", "充值特惠" },
        { "Christmas", "圣诞节" },
        { "ChristmasSumFight", "圣诞大作战" },
        { "ChristmasLogin", "圣诞登录" },
        { "ChristmasSumRecharge", "累积充值" },
        { "ChristmasDailyConsume", "圣诞消耗礼" },
        { "ChristmasShare", "圣诞情缘" },
        { "ChristmasExchange", "限时兑换" },
        { "NewYearDailyFight", "欢乐元旦" },
        { "NewYearLogin", "跨年登录" },
        { "NewYearDailyConsume", "年终狂欢" },
        { "LabaSumFight", "赛季冲榜" },
        { "LabaLogin", "欢乐腊八" },
        { "LabaDailyRecharge", "腊月迎禧" },
        { "XiaoNianDailyFight", "小年战斗" },
        { "XiaoNianLogin", "小年登录" },
        { "NewYearCNSumFight", "春节战斗" },
        { "NewYearCNLogin", "新春祝福" },
        { "NewYearCNSumRecharge", "新春特惠" },
        { "NewYearCNDailyConsume", "喜迎财神" },
        { "NewYearCNShare", "新年齐分享" },
        { "NewYearCNExchange", "限时兑换" },
        { "QRJDailyFight", "为爱奋战" },
        { "QRJLogin", "情人节登录" },
        { "QRJDailyRecharge", "每日充值" },
        { "QRJShare", "亲密无间" },
        { "QRJExchange", "浪漫情人节" },
        { "LaternFestivalDailyFight", "元宵节战斗" },
        { "LaternFestivalLogin", "元宵登录" },
        { "FNJLogin", "三八节登录" },
        { "FNJExchange", "限时兑换" },
    };

    /// <summary>
    /// Prop ids fall in two bands, "1"–"3" and "51"–"53".
    /// </summary>
    [SerializeField]
    private StringStringDictionary _propNames = new StringStringDictionary
    {
        { "1", "氮气" },
        { "2", "高级机油" },
        { "3", "标准汽油" },
        { "51", "饮料" },
        { "52", "肾上腺素" },
        { "53", "修理箱" },
    };

    /// <summary>
    /// Tank ids stored as strings and listed out of numeric order, which has no effect on lookup.
    /// These keys are also the prefixes of the _barrelNames keys.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _tankNames = new StringStringDictionary
    {
        {"1","九七式"},{"6","三号"},{"15","三号突击炮"},
        {"21","38(t)"},{"26","T-34"},{"31","丘吉尔"},
        {"41","KV-1"},{"45","谢尔曼"},{"201","VK3601H"},{"53","克伦威尔"},
        {"141","M18 地狱猫"},
        {"131","四号"},{"121","SU-85"},{"151","T-34-85"},{"101","玛蒂尔达"},
        {"61","M4A3E8 狂怒"},{"66","M6"},{"161","虎式"},{"165","猎豹"},{"169","IS"},
        {"71","T20"},{"173","T-44"},
    };

    /// <summary>
    /// Tank class codes; GetTankTypeName returns the code itself for anything other than these
    /// four.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _tankTypeNames = new StringStringDictionary
    {
        { "LT", "轻坦" },
        { "MT", "中坦" },
        { "HT", "重坦" },
        { "TD", "反坦克" },
    };

    /// <summary>
    /// Only "1" and "2" are present.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _turretNames = new StringStringDictionary
    {
        { "1", "标准炮塔" },
        { "2", "高级炮塔" },
    };

    /// <summary>
    /// VIP durations keyed "1" to "6", one-based.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _vipNames = new StringStringDictionary
    {
        { "1", "1天"},
        { "2", "3天"},
        { "3", "7天"},
        { "4", "30天"},
        { "5", "180天"},
        { "6", "360天"},
    };

    /// <summary>
    /// Ammo ids are zero-based, "0" to "2".
    /// </summary>
    [SerializeField]
    private StringStringDictionary _weaponNames = new StringStringDictionary
    {
        { "0", "穿甲弹" },
        { "1", "高爆弹" },
        { "2", "复合型穿甲弹" },
    };

    /// <summary>
    /// Keys are component names written as words, not numbers.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _subassemblyNames = new StringStringDictionary
    {
        { "Weapon", "火炮" },
        { "Turret", "炮塔" },
        { "CarBody", "车身" },
        { "Engine", "引擎" },
        { "Track", "履带" },
    };

    /// <summary>
    /// Tech codes are a group letter followed by a number within the group. The groups have
    /// different sizes (A has 5 entries, C has 7, B has 4), so "B5" is not found.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _techTypeNames = new StringStringDictionary
    {
        { "A1", "高级光学观察镜"},
        { "A2", "穿甲"},
        { "A3", "杀伤力强化装置"},
        { "A4", "改进型炮控系统"},
        { "A5", "精密火炮"},
        { "B1", "高级探测器"},
        { "B2", "补给传送系统"},
        { "B3", "炮塔转速增强"},
        { "B4", "输弹机"},
        { "C1", "钛合金"},
        { "C2", "伤害减免"},
        { "C3", "暴走"},
        { "C4", "破釜沉舟"},
        { "C5", "固守"},
        { "C6", "绝地反击"},
        { "C7", "复合装甲"},
        { "D1", "引擎加速器"},
        { "D2", "涡轮发动机"},
        { "D3", "平稳炮塔"},
        { "D4", "近战大师"},
        { "D5", "突围"},
        { "E1", "垂直稳定器"},
        { "E2", "增强操控"},
        { "E3", "改进组装"},
        { "E4", "转向炮管稳定器"},
        { "E5", "倒车速度"},
        };

    /// <summary>
    /// Int keys 1 to 21 with no gaps, one per league level. GetLeagueName returns null outside this
    /// range.
    /// </summary>
    [SerializeField]
    private IntStringDictionary _leagueNames = new IntStringDictionary
    {
        {1, "新秀I竞技场"},
        {2, "新秀II竞技场"},
        {3, "新秀III竞技场"},
        {4, "挑战者I竞技场"},
        {5, "挑战者II竞技场"},
        {6, "挑战者III竞技场"},
        {7, "竞技者I竞技场"},
        {8, "竞技者II竞技场"},
        {9, "竞技者III竞技场"},
        {10,"精英I竞技场"},
        {11,"精英II竞技场"},
        {12,"精英III竞技场"},
        {13,"全明星联赛I"},
        {14,"全明星联赛II"},
        {15,"全明星联赛III"},
        {16,"征服者联赛I"},
        {17,"征服者联赛II"},
        {18,"征服者联赛III"},
        {19,"传奇联赛"},
        {20,"超级传奇联赛"},
        {21,"终极传奇联赛"},
    };

    /// <summary>
    /// Chest ids use bands that match the prefix in each label: 1–9 for missions (7 and 8 absent),
    /// 21–28 for battles, 51–53 for IAP, 101–104 for event modes, then 201, 301 and 2002–2005.
    /// </summary>
    [SerializeField]
    private IntStringDictionary _chestNames = new IntStringDictionary
    {
        {21, "战斗-木质补给箱"},
        {22, "战斗-铁质补给箱"},
        {23, "战斗-高级补给箱"},
        {24, "战斗-神奇补给箱"},
        {25, "战斗-巨型补给箱"},
        {26, "战斗-史诗补给箱"},
        {27, "战斗-传奇补给箱"},
        {28, "战斗-超级神奇补给箱"},
        {51, "IAP-精英补给箱"},
        {52, "IAP-全明星补给箱"},
        { 53, "IAP-超级传奇补给箱"},
        {1, "任务-高级补给箱"},
        {2, "任务-神奇补给箱"},
        {3, "任务-巨型补给箱"},
        {4, "任务-史诗补给箱"},
        {5, "任务-传奇补给箱"},
        {6, "任务-超级神奇补给箱"},
        {9, "任务-免费补给箱"},
        {101, "活动模式-3V3经典挑战补给箱"},
        {102, "活动模式-3V3终极挑战补给箱"},
        {103, "活动模式-混战挑战补给箱"},
        {104, "活动模式-赏金挑战补给箱"},
        {201, "战队宝箱"},
        {301, "赛季补给箱"},
        {2002,"教程-木质补给箱1"},
        {2003,"训练营1-木质补给箱2"},
        {2004,"训练营2-木质补给箱3"},
        {2005,"训练营3-铁质补给箱1"},
    };

    /// <summary>
    /// IAP ids "1" to "38" as strings. The tank pack names for "15" to "20" contain numbers that
    /// are keys of _tankNames; for example, "18" names tank 161.
    /// </summary>
    [SerializeField]
    private StringStringDictionary _iapNames = new StringStringDictionary
    {
        { "1", "一小捧钻石" },
        { "2", "一小包钻石" },
        { "3", "一袋钻石" },
        { "4", "一盒钻石" },
        { "5", "一箱钻石" },
        { "6", "限时礼包1-面板1" },
        { "7", "限时礼包1-面板2" },
        { "8", "限时礼包2-面板1" },
        { "9", "限时礼包2-面板2" },
        { "10", "限时礼包3-面板2" },
        { "11", "限时礼包3-面板3" },
        { "12", "新手包" },
        { "13", "钻石周卡" },
        { "14", "钻石月卡" },
        { "15", "坦克礼包101" },
        { "16", "坦克礼包121" },
        { "17", "坦克礼包151" },
        { "18", "坦克礼包161" },
        { "19", "坦克礼包165" },
        { "20", "坦克礼包169" },
        { "21", "感恩节坦克礼包" },
        { "22", "圣诞节坦克礼包" },
        { "23", "春节坦克礼包" },
        { "24", "1阶联赛礼包" },
        { "25", "2阶联赛礼包" },
        { "26", "3阶联赛礼包" },
        { "27", "4阶联赛礼包" },
        { "28", "5阶联赛礼包" },
        { "29", "6阶联赛礼包" },
        { "30", "7阶联赛礼包" },
        { "31", "8阶联赛礼包" },
        { "32", "9阶联赛礼包" },
        { "33", "10阶联赛礼包" },
        { "34", "11阶联赛礼包" },
        { "35", "12阶联赛礼包" },
        { "36", "战队标准礼包" },
        { "37", "战队高级礼包" },
        { "38", "战队豪华礼包" },

    };

    /// <summary>
    /// Public with no attribute, so Unity serializes it anyway. No method in this class reads it.
    /// </summary>
    public string AppId = "YOUR_APP_ID";

    /// <summary>
    /// Another public serialized setting with a default of 5. It is not read by anything in this
    /// class.
    /// </summary>
    public float ChargeSuccessWaitingTime = 5;

    /// <summary>
    /// If "161" is found, it returns "虎式". If "999" is missing, it logs "999 tankName not exist"
    /// and returns "999", so the raw id is displayed instead of a blank.
    /// </summary>
    public string GetTankName(string id)
    {
        // ContainsKey is checked first, so the indexer on the next line is only reached for a key
        // that exists.
        if (_tankNames.ContainsKey(id))
        {
            return _tankNames[id];
        }
        // The error is only logged; execution goes on, and the caller receives the fallback value.
        Debug.LogError(id + " tankName not exist");
        return id;
    }
    /// <summary>
    /// Same lookup-or-echo pattern as GetTankName, applied to _coatNames; an id between bands, such
    /// as "10", comes back unchanged.
    /// </summary>
    public string GetCoatName(string id)
    {
        if (_coatNames.ContainsKey(id))
        {
            return _coatNames[id];
        }
        Debug.LogError(id + " CostName not exist");
        return id;
    }
    /// <summary>
    /// Looks up an achievement code; an unknown code is logged and returned as is.
    /// </summary>
    public string GetAchievementName(string id)
    {
        if (_achievementNames.ContainsKey(id))
        {
            return _achievementNames[id];
        }
        Debug.LogError(id + " AchievementName not exist");
        return id;
    }

    /// <summary>
    /// Looks up a mission code, suffix included. "SJLT_XY" and "SJLT" are separate keys, so
    /// stripping the suffix changes the result.
    /// </summary>
    public string GetDailyMissionName(string id)
    {
        if (_dailyMissionName.ContainsKey(id))
        {
            return _dailyMissionName[id];
        }
        Debug.LogError(id + " _dailyMissionName not exist");
        return id;
    }
    /// <summary>
    /// Only "51", "52" and "53" succeed. Passing the int-keyed chest id from _chestNames requires
    /// converting it to a string first.
    /// </summary>
    public string GetLuckGiftName(string id)
    {
        if (_luckGiftNames.ContainsKey(id))
        {
            return _luckGiftNames[id];
        }
        Debug.LogError(id + " luckGiftName not exist");
        return id;
    }
    /// <summary>
    /// Returns the VIP duration label for a one-based id; "0" is not found and comes back as "0".
    /// </summary>
    public string GetVipName(string id)
    {
        if (_vipNames.ContainsKey(id))
        {
            return _vipNames[id];
        }
        Debug.LogError(id + " _VipNames not exist");
        return id;
    }
    /// <summary>
    /// Echo fallback on a miss, like the other string lookups.
    /// </summary>
    public string GetGoldPackName(string id)
    {
        if (_goldPackNames.ContainsKey(id))
        {
            return _goldPackNames[id];
        }
        Debug.LogError(id + " _goldPackNames not exist");
        return id;
    }
    /// <summary>
    /// A zero-based ammo id; "3" misses and is returned unchanged.
    /// </summary>
    public string GetWeaponName(string id)
    {
        if (_weaponNames.ContainsKey(id))
        {
            return _weaponNames[id];
        }
        Debug.LogError(id + " _weaponNames not exist");
        return id;
    }
    /// <summary>
    /// Prop lookup; ids outside the two bands are echoed back after the log.
    /// </summary>
    public string GetPropName(string id)
    {
        if (_propNames.ContainsKey(id))
        {
            return _propNames[id];
        }
        Debug.LogError(id + " _propNames not exist");
        return id;
    }
    /// <summary>
    /// Expects the two-letter class code, not a tank id.
    /// </summary>
    public string GetTankTypeName(string id)
    {
        if (_tankTypeNames.ContainsKey(id))
        {
            return _tankTypeNames[id];
        }
        Debug.LogError(id + " _tankTypeNames not exist");
        return id;
    }
    /// <summary>
    /// The id is zero-based, unlike GetVipName.
    /// </summary>
    public string GetCoatTimeName(string id)
    {
        if (_coatTimeNames.ContainsKey(id))
        {
            return _coatTimeNames[id];
        }
        Debug.LogError(id + " _coatTimeNames not exist");
        return id;
    }

    /// <summary>
    /// Expects the full "&lt;tankId&gt;-&lt;n&gt;" key. Passing only the tank id, such as "161",
    /// misses and is returned unchanged.
    /// </summary>
    public string GetBarrelName(string id)
    {
        if (_barrelNames.ContainsKey(id))
        {
            return _barrelNames[id];
        }
        Debug.LogError(id + " _barrelNames not exist");
        return id;
    }

    /// <summary>
    /// Turret lookup; anything but "1" or "2" is echoed back.
    /// </summary>
    public string GetTurretName(string id)
    {
        if (_turretNames.ContainsKey(id))
        {
            return _turretNames[id];
        }
        Debug.LogError(id + " _turretNames not exist");
        return id;
    }
    /// <summary>
    /// Key matching is exact, so "weapon" in lower case does not find "Weapon".
    /// </summary>
    public string GetSubassemblyName(string id)
    {
        if (_subassemblyNames.ContainsKey(id))
        {
            return _subassemblyNames[id];
        }
        Debug.LogError(id + " _subassemblyNames not exist");
        return id;
    }
    /// <summary>
    /// Returns the tech's display name, or the code itself if it is not listed.
    /// </summary>
    public string GetTechType(string id)
    {
        if (_techTypeNames.ContainsKey(id))
        {
            return _techTypeNames[id];
        }
        Debug.LogError(id + " _techTypeNames not exist");
        return id;
    }
    /// <summary>
    /// Operational event lookup with the same echo fallback.
    /// </summary>
    public string GetOperationalName(string id)
    {
        if (_operationalName.ContainsKey(id))
        {
            return _operationalName[id];
        }
        Debug.LogError(id + " _operationalName not exist");
        return id;
    }
    /// <summary>
    /// Unlike the string lookups, a miss returns null instead of the key. Level 0 or 22 therefore
    /// gives null, and callers must check for it before use.
    /// </summary>
    public string GetLeagueName(int level)
    {
        if (_leagueNames.ContainsKey(level))
        {
            return _leagueNames[level];
        }
        Debug.LogError(level + " _leagueNames not exist");
        return null;
    }

    /// <summary>
    /// Also returns null on a miss; for example, id 7, in the gap between 6 and 9, logs and gives
    /// null.
    /// </summary>
    public string GetChestName(int id)
    {
        if (_chestNames.ContainsKey(id))
        {
            return _chestNames[id];
        }
        Debug.LogError(id + " _chestNames not exist");
        return null;
    }

    /// <summary>
    /// Takes the IAP id as a string, although the keys look numeric; a miss returns the id.
    /// </summary>
    public string GetIapName(string id)
    {
        if (_iapNames.ContainsKey(id))
        {
            return _iapNames[id];
        }
        Debug.LogError(id + " _IAPNames not exist");
        return id;
    }
}
