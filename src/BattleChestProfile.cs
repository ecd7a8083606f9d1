/*
 * Manages the four battle chest slots, their unlock timers, and the sequence number and extra
 * weights used when rolling a chest. State loads from JSON as a next sequence number, extra
 * weights per chest id and a record per slot. Only one chest may count down at a time: unlocking
 * sets the timer locally and notifies the server, while opening is left to the server. Slot
 * entries are created lazily on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public interface IBattleChestProfile
{
    void LoadProfile(string content);

    bool IsAnyOneCountingDown();
    
    BattleChest GetBattleChest(string slotId);

    bool UnlockChest(string slotId);

    void OpenChest(string slotId);

    //for debug
    BattleChest SimulateGenerateBattleChest(int leagueLevel, int randomValue);
}

/// <summary>
/// 战场战斗宝箱
/// </summary>
public class BattleChestProfile : IBattleChestProfile
{
    //槽位id -> chest
    private Dictionary<string, BattleChest> chestDic;
    //分配战斗宝箱的序号
    private int nextChestOrdId;//std顺序id
    //战斗宝箱随机时候的额外加权概率{宝箱序号, 加权概率}
    private Dictionary<int, float> extraAddUpProbDic;

    /// <summary>
    /// The order is the fill order for simulated chests: the first empty slot from s1 onward.
    /// </summary>
    private readonly List<string> allSlots = new List<string>() {
        "s1", "s2", "s3", "s4"
    };

    public BattleChestProfile()
    {
        chestDic = new Dictionary<string, BattleChest>();
        extraAddUpProbDic = new Dictionary<int, float>();
    }

    public void LoadProfile(string content)
    {
        chestDic.Clear();
        extraAddUpProbDic.Clear();
        nextChestOrdId = 0;

        try
        {
            var dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;

            if (dic != null)
            {
                nextChestOrdId = DataUtil.TryGetInt(dic, "nd", 0);
                var epDic = DataUtil.TryGetDictionary(dic, "ep");
                if (epDic != null)
                {
                    foreach (KeyValuePair<string, object> item in epDic)
                    {
                        // A non-numeric chest id key throws and ends the load through the catch.
                        int chestId = Int32.Parse(item.Key);
                        float upProb = Convert.ToSingle(item.Value);
                        extraAddUpProbDic[chestId] = upProb;
                    }
                }
                var slotsDic = DataUtil.TryGetDictionary(dic, "slots");
                if (slotsDic != null)
                {
                    foreach (var item in slotsDic)
                    {
                        BattleChest chest = new BattleChest();
                        var chestInfoDic = item.Value as Dictionary<string, object>;
                        chest.slotId = item.Key;
                        // The state is stored as an int and cast; "tm" is the start timestamp and
                        // "sn" the unlock duration.
                        chest.chestState = (BattleChestState) (DataUtil.TryGetInt(chestInfoDic, "st", 0));
                        chest.league = DataUtil.TryGetInt(chestInfoDic, "lg", 0);
                        chest.chestId = DataUtil.TryGetInt(chestInfoDic, "q", 0);
                        chest.startTime = DataUtil.TryGetDouble(chestInfoDic, "tm", 0d);
                        chest.sustain = DataUtil.TryGetInt(chestInfoDic, "sn", 0);
                        this.chestDic[chest.slotId] = chest;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debugger.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// 是否有战斗宝箱正在倒计时
    /// </summary>
    /// <returns></returns>
    public bool IsAnyOneCountingDown()
    {
        bool hasCountingDown = false;

        foreach (KeyValuePair<string, BattleChest> item in chestDic)
        {
            if (item.Value.IsCountingDown)
            {
                hasCountingDown = true;
                break;
            }
        }

        return hasCountingDown;
    }

    /// <summary>
    /// Does not return null: any unknown slot id creates and stores a default chest.
    /// </summary>
    public BattleChest GetBattleChest(string slotId)
    {
        BattleChest chest = null;

        chestDic.TryGetValue(slotId, out chest);

        if (chest == null)
        {
            chest = new BattleChest();
            chestDic[slotId] = chest;
        }

        return chest;
    }

    public bool UnlockChest(string slotId)
    {
        BattleChest chest = GetBattleChest(slotId);
        // Only a Got chest unlocks, and only while no chest is counting down, which keeps one
        // timer at a time.
        if (chest.chestState == BattleChestState.Got && !IsAnyOneCountingDown())
        {
            chest.chestState = BattleChestState.Timing;
            // The start comes from the server clock; the duration is recomputed locally with the
            // VIP reduction.
            chest.startTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
            chest.sustain = GetUnlockSustain(chest.chestId);
            MonoSingleton<Server>.Inst.HandRequest("UnlockBattleChestSlot", new object[] {slotId});
            return true;
        }
        return false;
    }

    public void OpenChest(string slotId)
    {
        BattleChest chest = GetBattleChest(slotId);
        // Any state but NotGet is sent to the server; the local chest is not changed here.
        if (chest.chestState != BattleChestState.NotGet)
        {
            MonoSingleton<Server>.Inst.HandRequest("OpenBattleChestSlot", new object[] {slotId});
        }
    }

    //for debug
    public BattleChest SimulateGenerateBattleChest(int leagueLevel, int randomValue)
    {
        // Fills the first NotGet slot; with all slots occupied it returns null and the sequence
        // number does not advance.
        BattleChest chest = null;
        for (int i = 0; i < allSlots.Count; i++)
        {
            var slotId = allSlots[i];
            var curChest = GetBattleChest(slotId);
            if (curChest.chestState == BattleChestState.NotGet)
            {
                chest = curChest;
                break;
            }
        }

        if (chest != null)
        {
            // The chest id comes from config using the sequence number, the roll value and the
            // extra weights.
            int chestId =
                CfgDataCollection.GetBattleSupplyBoxOrdCfgData(true).CalcSupplyBoxId(nextChestOrdId, randomValue, 
                    extraAddUpProbDic);
            chest.chestState = BattleChestState.Got;
            chest.chestId = chestId;
            chest.league = leagueLevel;
            chest.startTime = 0;
            chest.sustain = GetUnlockSustain(chestId);
            // Advances so the next roll uses the next position in the sequence.
            ++nextChestOrdId;
        }

        return chest;
    }

    /// <summary>
    /// The chest's unlock time, less the VIP speed-up for a VIP player: VIP removes the ceiling of
    /// the speed-up share. For example, 3600 with 0.25 loses 900 and gives 2700.
    /// </summary>
    private static int GetUnlockSustain(int chestId)
    {
        var sustain = CfgDataCollection.GetSupplyBoxCfgData(true).GetUnlockSusutain(chestId);
        // The reduction rounds up: 101 with 0.25 gives 25.25, rounded to 26, leaving 75.
        sustain -= ProfileMgr.VipProfile.IsVip()
            ? Mathf.CeilToInt(sustain*CfgDataCollection.GetMiscCfgData(true).VipChestSpdUp)
            : 0;
        return sustain;
    }
}
