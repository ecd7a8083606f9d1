/*
 * Tracks a state per achievement id, loaded from a JSON object of id to state, and derives live
 * progress from other player profiles for the achievement UI. Achievements are grouped by tag in
 * the config table, and each tag's list is walked in config order. CalcAchievementDetail reports
 * progress and also promotes a reached achievement to wait-receive in memory, so
 * RefreshAchievement and GetWaitReceiveAchiCnt change state as a side effect. RefreshAchievement
 * runs that pass first, then compares against a static snapshot to queue star-gain popups, then
 * reports reached achievements to the social SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public interface IAchievementProfile
{
    void LoadProfile(string content);
    
    /// <summary>
    /// 根据成就TAG返回最新未达成的成就id
    /// 如果已全部达成则返回低星对应的id
    /// 如果配置表中该tag不存在任何id,则返回-1
    /// </summary>
    /// <returns></returns>
    int GetActiveAchievementId(string achievementTag);
    
    /// <summary>
    /// 根据成就TAG返回已达成的数量
    /// </summary>
    /// <returns></returns>
    int GetStarNum(string achievementTag);
    
    /// <summary>
    /// 通过成就id获取状态、目标值、当前值和百分比
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    /// <param name="targetValue"></param>
    /// <param name="currentValue"></param>
    /// <param name="progress"></param>
    void CalcAchievementDetail(int id, out int state, out int targetValue, out int currentValue, out float progress);

    void ReceiveAchievement(int id);

    /// <summary>
    /// 成就界面打开手动刷新成就
    /// </summary>
    void RefreshAchievement();

    /// <summary>
    /// 获取等待领取奖励的成就总数量
    /// </summary>
    int GetWaitReceiveAchiCnt();
}

/// <summary>
/// 成就
/// </summary>
public class AchievementProfile : IAchievementProfile
{
    /// <summary>
    /// States are plain ints; an id absent from the dictionary reads as 0, meaning not reached.
    /// </summary>
    public const int STATE_WaitReceive = 1;  //已完成，待领奖
    public const int STATE_Received = 2;     //完成并领奖

    /// <summary>
    /// Filled by LoadProfile and changed in memory by CalcAchievementDetail and ReceiveAchievement.
    /// </summary>
    private Dictionary<int, int> achievementsState; // [id, state]
    
    //前端用于缓存成就状态,如果某个成就有多次变化,那么只会显示最新的成就信息
    private static Dictionary<int, int> achievementsStateCache = null;

    private static Dictionary<string, int> agk;
    
    public AchievementProfile()
    {

        achievementsState = new Dictionary<int, int>();
    }

    /// <summary>
    /// Replaces all states. A non-numeric key or unconvertible value throws mid-loop, and after the
    /// logged exception only the entries parsed before it remain; content that is not a JSON object
    /// leaves the states empty.
    /// </summary>
    public void LoadProfile(string content)
    {
        achievementsState.Clear();

        try
        {
            Dictionary<string, object> jsonObj =
                MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;

            if (jsonObj != null)
            {
                foreach (KeyValuePair<string, object> item in jsonObj)
                {
                    int id = int.Parse(item.Key);
                    int state = Convert.ToInt32(item.Value);
                    achievementsState[id] = state;
                }
            }
        }
        catch (Exception ex)
        {
            Debugger.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Returns the first id in config order whose state is not received, wait-receive included.
    /// Example: ids 101, 102, 103 with states received, wait-receive, 0 give 102; all received
    /// gives 103; an empty list gives -1.
    /// </summary>
    public int GetActiveAchievementId(string achievementTag)
    {
        int result = -1;
        List<Achievement> achievements = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(achievementTag);
        for (int i = 0; i < achievements.Count; i++)
        {
            int id = achievements[i].id;
            int state = GetAchievementState(id);
            if (state != STATE_Received)
            {
                result = id;
                break;
            }

            // Reached only when every earlier entry was received, since any other state breaks out
            // first.
            if (i == achievements.Count - 1)
            {
                result = id;
            }
        }

        return result;
    }

    /// <summary>
    /// Counts wait-receive as well as received entries, so unclaimed rewards already count as
    /// stars.
    /// </summary>
    public int GetStarNum(string achievementTag)
    {
        var achievements = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(achievementTag);
        int starNum = 0;
        for (int i = 0; i < achievements.Count; i++)
        {
            int id = achievements[i].id;
            int state = GetAchievementState(id);
            if (IsReachAchievement(state))
            {
                starNum++;
            }
        }

        return starNum;
    }

    /// <summary>
    /// Ids missing from the loaded states read as 0, not reached.
    /// </summary>
    private int GetAchievementState(int id)
    {
        int state = 0;
        if (!achievementsState.TryGetValue(id, out state))
        {
            state = 0;
        }
        return state;
    }

    public void CalcAchievementDetail(int id, out int state, out int targetValue, out int currentValue, out float progress)
    {
        // All outputs start at zero, so an id missing from the config returns zeros without
        // touching stored state.
        state = 0;
        targetValue = 0;
        currentValue = 0;
        progress = 0;

        Achievement achi = CfgDataCollection.GetAchievementCfgData(true).GetAchievement(id);
        if (achi == null)
        {
            return;
        }

        state = GetAchievementState(id);
        targetValue = achi.condition;
        // A reached achievement reports full progress whatever the live value is.
        if (IsReachAchievement(state))
        {
            currentValue = targetValue;
            progress = 1;
        }
        else
        {
            // The live value depends only on the tag, so entries sharing a tag differ only by
            // condition. Example: conditions 10 and 50 with a current value of 30 promote the
            // first and give the second progress 0.6.
            currentValue = GetAchievementCurrentValue(achi.tag);
            // Guards the division; with a zero target the check below still promotes the entry
            // whenever the current value is not negative.
            if (targetValue == 0)
            {
                progress = 0;
            }
            else
            {
                // Not clamped: 75 against a target of 50 gives 1.5 on the call that promotes it.
                progress = (float) currentValue/targetValue;
            }
            if (currentValue >= targetValue) //达成
            {
                state = STATE_WaitReceive;
                // Only the in-memory state changes; no request is sent from here.
                achievementsState[id] = state;
            }
        }
    }

    /// <summary>
    /// Only wait-receive ids are handled, so a second call after a successful claim does nothing.
    /// </summary>
    public void ReceiveAchievement(int id)
    {
        int state = GetAchievementState(id);
        if (state == STATE_WaitReceive)
        {
            // Local state becomes received before the server request is issued.
            achievementsState[id] = STATE_Received;
            MonoSingleton<Server>.Inst.HandRequest("ReceiveAchievmentReward", new object[] { id });

            AnalyseHelper.ReceiveAchievement(id);

            // Analytics receive the config's cost type and reward amount under the achievement
            // reward source.
            var achievement = CfgDataCollection.GetAchievementCfgData(true).GetAchievement(id);
            GameAnalysis.RewardData(new RewardContentItem()
                {
                    k1 = achievement.costType.ToString(),
                    amount = achievement.rewardCout
                }, GameAnalysis.RewardSource.成就);
        }
    }

    /// <summary>
    /// The calculation pass must run first so CompareAchievements and ReportAchievement see the
    /// newly promoted states.
    /// </summary>
    public void RefreshAchievement()
    {
        int state;
        int targetValue;
        int currentValue;
        float progress;

        List<string> tagList = CfgDataCollection.GetAchievementCfgData(true).GetAllAchievementTag();
        foreach (var tag in tagList)
        {
            var achievementList = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(tag);
            for (int i = 0; i < achievementList.Count; i++)
            {
                var id = achievementList[i].id;
                // Outputs are discarded; the call is made for its promotion side effect.
                CalcAchievementDetail(id, out state, out targetValue, out currentValue, out progress);
            }
        }
        CompareAchievements();
        ReportAchievement();
    }

    /// <summary>
    /// Per tag, counts reached entries in the previous snapshot against GetStarNum on current
    /// states; each increase queues one popup entry, then the snapshot is overwritten with current
    /// states.
    /// </summary>
    private void CompareAchievements()
    {
        if (achievementsStateCache == null)
        {
            achievementsStateCache = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> keyVal in achievementsState)
            {
                achievementsStateCache[keyVal.Key] = keyVal.Value;
            }
        }


        List<string> tagList = CfgDataCollection.GetAchievementCfgData(true).GetAllAchievementTag();
        Queue<UnlockAchievementInfo> infos = new Queue<UnlockAchievementInfo>();
        foreach (var tag in tagList)
        {
            int originReachedNum = 0;
            var achievementList = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(tag);
            for (int i = 0; i < achievementList.Count; i++)
            {
                var id = achievementList[i].id;
                int curState = 0;
                if (!achievementsStateCache.TryGetValue(id, out curState))
                {
                    curState = 0;
                }

                if (IsReachAchievement(curState))
                {
                    originReachedNum++;
                }
            }
            // Counted from current states, which the refresh pass has just updated.
            int currentReachedNum = GetStarNum(tag);

            if (currentReachedNum > originReachedNum)
            {
                UnlockAchievementInfo info = new UnlockAchievementInfo();
                info.name = LocalizeUtils.GetAchievementName(tag);
                info.fromStar = originReachedNum;
                // A single-entry tag is shown as going to 3 stars rather than 1; for example a
                // gain from 0 gives fromStar 0, toStar 3.
                if (achievementList.Count == 1)
                {
                    info.toStar = 3;
                }
                else
                {
                    info.toStar = currentReachedNum;
                }

                infos.Enqueue(info);
            }
        }

        // Ids no longer in the current states keep their old snapshot values.
        foreach (KeyValuePair<int, int> keyVal in achievementsState)
        {
            achievementsStateCache[keyVal.Key] = keyVal.Value;
        }

        // Outside the allowed scenes the gains are dropped for good, because the snapshot has
        // already been updated.
        if (infos.Count > 0 && NeedPopAchievementUI())
        {
            PageParam param = new PageParam();
            param["info"] = infos;
            PageMgr.ShowPopPage("PopPage_UnlockAchievement", param);
        }
    }

    /// <summary>
    /// 暂时只在坦克界面和战斗场景弹出
    /// </summary>
    /// <returns></returns>
    private bool NeedPopAchievementUI()
    {
        if (MonoSingleton<TankGarage>.Exist() ||
            MonoSingleton<BattlefieldMgr>.Exist())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both wait-receive and received count as reached.
    /// </summary>
    private bool IsReachAchievement(int achievementState)
    {
        if (achievementState == STATE_Received || achievementState == STATE_WaitReceive)
        {
            return true;
        }

        return false;
    }

    //获取等待领取的成就总数
    public int GetWaitReceiveAchiCnt()
    {
        // Goes through CalcAchievementDetail, so counting also promotes newly reached achievements
        // in memory.
        int achieved = 0;
        int state;
        int targetValue;
        int currentValue;
        float progress;

        List<string> tagList = CfgDataCollection.GetAchievementCfgData(true).GetAllAchievementTag();
        foreach (var tag in tagList)
        {
            var achievementList = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(tag);
            for (int i = 0; i < achievementList.Count; i++)
            {
                var id = achievementList[i].id;
                CalcAchievementDetail(id, out state, out targetValue, out currentValue, out progress);
                if (state == STATE_WaitReceive)
                    ++achieved;
            }
        }

        return achieved;
    }

    /// <summary>
    /// 返回成就对应的当前进度值
    /// </summary>
    /// <param name="achievementTag"></param>
    /// <returns></returns>
    private int GetAchievementCurrentValue(string achievementTag)
    {
        // Unknown tags fall through with 0, so their achievements stay unreached unless their
        // condition is 0 or less.
        int currentValue = 0;

        switch (achievementTag)
        {
            case "Tutorial"://教程成就
                // 1 once the player is outside the training camp, otherwise 0.
                currentValue = TutorialMgr.Inst.IsInTrainingCamp() ? 0 : 1;  //是否完成初手教程
                break;
            case "Newbie"://新手成就
                currentValue = ProfileMgr.BattleRecordProfile.AC_JoinTeam;
                break;
            // These three tags all read the player's level and differ only by their conditions.
            case "LevA"://USER-LEVEL(统领等级)
            case "LevB"://USER-LEVEL(统领等级)
            case "LevC"://USER-LEVEL(统领等级)
                currentValue = ProfileMgr.PrimeProfile.Level;
                break;
            case "League":
                {
                    // The best medal count is turned into a league level by config, so this tag's
                    // conditions are league levels.
                    int maxMedal = ProfileMgr.BattleRecordProfile.MaxMedal;
                    currentValue = CfgDataCollection.GetLeagueCfgData(true).GetLevel(maxMedal);
                }
                break;
            case "Bp":
                currentValue = ProfileMgr.BattleRecordProfile.DonateBps;
                break;
            case "TKCnt"://所有坦克
                currentValue = ProfileMgr.TankProfile.GetOwnedTankCount();
                break;
            case "TKCntXY": //x-稀有坦克
                currentValue = ProfileMgr.TankProfile.GetOwnedTankCountWithTankRarity(TankRarity.Rare);
                break;
            case "TKCntSS": //sss-稀有坦克
                currentValue = ProfileMgr.TankProfile.GetOwnedTankCountWithTankRarity(TankRarity.Epic);
                break;
            case "TKCntCQ": //传说解封坦克
                currentValue = ProfileMgr.TankProfile.GetOwnedTankCountWithTankRarity(TankRarity.Legend);
                break;
            case "Tech"://坦克科技树研究
                currentValue = GetFullTechTankCount();
                break;
            case "KiLT":
                currentValue = ProfileMgr.BattleRecordProfile.AC_KiLT;
                break;
            case "KiMT":
                currentValue = ProfileMgr.BattleRecordProfile.AC_KiMT;
                break;
            case "KiHT":
                currentValue = ProfileMgr.BattleRecordProfile.AC_KiHT;
                break;
            case "KiTD":
                currentValue = ProfileMgr.BattleRecordProfile.AC_KiTD;
                break;
            case "Dmg":
                currentValue = ProfileMgr.BattleRecordProfile.AC_TotalDamage;
                break;
            case "ArmCnt": //部队配备装甲
                currentValue = GetEquipArmorTankCount();
                break;
            case "WinCnt":
                currentValue = ProfileMgr.BattleRecordProfile.AC_WinCnt;
                break;
            case "ChestCnt":
                currentValue = ProfileMgr.BattleRecordProfile.AC_ChestCnt;
                break;

        }

        return currentValue;
    }

    //拥有的坦克中,科技树都满100%的坦克的数量
    private int GetFullTechTankCount()
    {
        // Counts owned tanks whose subassemblies are all at full level.
        int cnt = 0;
        List<int> tanks = ProfileMgr.TankProfile.GetOwnedTanks();
        for (int i = 0; i < tanks.Count; i++)
        {
            int tankId = tanks[i];
            bool isFull = ProfileMgr.TankSubassemblyProfile.IsAllSubassemblyFullLevel(tankId);
            if (isFull)
            {
                ++cnt;
            }
        }
        return cnt;
    }

    //拥有的坦克中,搭载唯一装甲的坦克数量
    //部队配备的装甲
    private int GetEquipArmorTankCount()
    {
        // Each owned tank counts once if the player owns any of its configured armors; the break
        // stops a tank being counted twice.
        int cnt = 0;
        List<int> tanks = ProfileMgr.TankProfile.GetOwnedTanks();
        for (int i = 0; i < tanks.Count; i++)
        {
            int tankId = tanks[i];
            var armors = CfgDataCollection.GetTurretCfgData(true).GetAllArmor(tankId);
            foreach (var armor in armors)
            {
                var isOwn = ProfileMgr.TurretProfile.IsOwnArmor(tankId, armor);
                if (isOwn)
                {
                    cnt ++;
                    break;
                }
            }
        }
        return cnt;
    }

    /// <summary>
    /// 上报所有已经完成的成就信息给第三方SDK
    /// </summary>
    private void ReportAchievement()
    {
        // Reports each reached achievement at 100 on every refresh, including ones reported
        // before; any exception stops the remaining reports and is logged.
        try
        {
            var tags = CfgDataCollection.GetAchievementCfgData(true).GetAllAchievementTag();
            foreach (var tag in tags)
            {
                var list = CfgDataCollection.GetAchievementCfgData(true).GetAchievementList(tag);
                for (int i = 0; i < list.Count; i++)
                {
                    var achi = list[i];
                    var state = GetAchievementState(achi.id);
                    if (IsReachAchievement(state))
                    {
                        Singleton<SocialManager>.Inst.ReportAchievement(achi.socialId, 100f);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("调用社交成就第三方接口发生错误!");
            Debug.LogError(e.StackTrace);
        }
    }
}

/// <summary>
/// One entry of the queue handed to the unlock popup page.
/// </summary>
public class UnlockAchievementInfo
{
    public string name; //成就名称
    public int fromStar;//原始星数
    public int toStar;  //当前星数
}
