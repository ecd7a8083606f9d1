/*
 * Keeps the player's record for each limited-time activity mode, creating records lazily per mode
 * and reusing them across loads. Loading resets every existing record, then fills those named in
 * the JSON from short keys; for Classic3v3 it also zeroes the repeat count when the stored month
 * differs from the current trusted month. Joining, claiming the mode reward and the
 * deferred-settlement check are sent to the server, while stage rewards are delegated to the
 * record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;


public interface IActModeProfile
{
    void LoadProfile(string content);

    ActModeRecord GetActModeRecord(ActMode actMode);

    void JoinActMode(ActMode actMode);

    void ReceiveActModeReward(ActMode actMode);

    void ReceiveStageReward(ActMode actMode, int stage);

    //检查活动是否结束和自动结算
    void CheckActMode();
}

/// <summary>
/// 限时活动玩家数据
/// </summary>
public class ActModeProfile : IActModeProfile
{
    /// <summary>
    /// Records are never removed; loads reset them in place, so references returned by
    /// GetActModeRecord stay valid.
    /// </summary>
    private Dictionary<ActMode, ActModeRecord> recordDic;

    public ActModeProfile()
    {
        recordDic = new Dictionary<ActMode, ActModeRecord>();
    }

    public void LoadProfile(string content)
    {
        try
        {
            // Reset first so modes absent from the new content do not keep old data.
            foreach (var record in recordDic)
            {
                record.Value.ResetRecord();
            }
            var dic = Json.Deserialize(content) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    var modeStr = item.Key;
                    // Only exact enum names pass, so the Enum.Parse below cannot fail.
                    if (!Enum.IsDefined(typeof(ActMode), modeStr))
                    {
                        continue;                        
                    }
                    var infoDic = item.Value as Dictionary<string, object>;
                    if (infoDic == null)
                    {
                        continue;
                    }
                    var actMode = (ActMode)Enum.Parse(typeof(ActMode), modeStr);
                    var actModeRecord = GetActModeRecord(actMode);
                    FillActModeRecord(actModeRecord, infoDic);
                    if (actMode == ActMode.Classic3v3)
                    {
                        // The cast relies on GetActModeRecord creating the Classic3v3 subtype for
                        // this mode.
                        var record3v3 = (ActModeRecord_Classic3v3) actModeRecord;
                        record3v3.month = DataUtil.TryGetString(infoDic, "mth", string.Empty);
                        var nowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
                        // Compared as "yyyy-MM" strings; a missing month defaults to empty, which
                        // never matches, so the repeat count resets.
                        var timeMonth = nowTime.ToString("yyyy-MM");
                        if (timeMonth != record3v3.month)
                        {
                            record3v3.repeatCnt = 0;
                        }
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
    /// Missing keys default to 0. Stage rewards are keyed by the parsed stage number; a non-numeric
    /// stage key throws and ends the load through LoadProfile's catch.
    /// </summary>
    private void FillActModeRecord(ActModeRecord record, Dictionary<string, object> infoDic)
    {
        record.periodId = DataUtil.TryGetInt(infoDic, "prd", 0);
        record.state = DataUtil.TryGetInt(infoDic, "st", 0);
        record.repeatCnt = DataUtil.TryGetInt(infoDic, "rpt", 0);
        record.successCnt = DataUtil.TryGetInt(infoDic, "suc", 0);
        record.failCnt = DataUtil.TryGetInt(infoDic, "fai", 0);
        record.boxId = DataUtil.TryGetInt(infoDic, "box", 0);
        if (infoDic.ContainsKey("srd"))
        {
            var stageRewardDic = infoDic["srd"] as Dictionary<string, object>;
            if (stageRewardDic != null)
            {
                foreach (var item in stageRewardDic)
                {
                    var stage = Int32.Parse(item.Key);
                    var rewardDic = item.Value as Dictionary<string, object>;
                    if (rewardDic != null)
                    {
                        ActModeStageReward reward = new ActModeStageReward();
                        ProfileUtils.ParseChestContentWithDic(rewardDic, reward.stageReward);
                        // Any nonzero "r" marks the stage reward as received.
                        reward.isReceived = DataUtil.TryGetInt(rewardDic, "r", 0) == 0 ? false : true;
                        record.stageReward[stage] = reward;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does not return null: the first access creates and stores a record, the Classic3v3 subtype
    /// for that mode.
    /// </summary>
    public ActModeRecord GetActModeRecord(ActMode actMode)
    {
        ActModeRecord record = null;
        recordDic.TryGetValue(actMode, out record);
        if (record == null)
        {
            switch (actMode)
            {
                case ActMode.Classic3v3:
                    record = new ActModeRecord_Classic3v3();
                    break;
                default:
                    record = new ActModeRecord();
                    break;
            }
            record.actMode = actMode;
            recordDic[actMode] = record;
        }
        return record;
    }

    public void JoinActMode(ActMode actMode)
    {
        MonoSingleton<Server>.Inst.HandRequest("JoinActMode", new object[]{actMode.ToString()});
    }

    public void ReceiveActModeReward(ActMode actMode)
    {
        MonoSingleton<Server>.Inst.HandRequest("ReceiveActModeReward", new object[] { actMode.ToString() });
    }

    /// <summary>
    /// No request is made here; the record's ReceiveReward handles the stage.
    /// </summary>
    public void ReceiveStageReward(ActMode actMode, int stage)
    {
        var record = GetActModeRecord(actMode);
        if (record != null)
        {
            record.ReceiveReward(stage);
        }
    }

    /// <summary>
    /// Sends at most one request, and only when some record reports DeferCalc.
    /// </summary>
    public void CheckActMode()
    {
        bool isDeferCalc = false;
        foreach (var item in recordDic)
        {
            var record = item.Value;
            var status = record.GetStatus();
            if (status == ActModeStatus.DeferCalc)
            {
                isDeferCalc = true;
                break;
            }
        }
        if (isDeferCalc)
        {
            MonoSingleton<Server>.Inst.HandRequest("CheckDeferActMode", new object[]{-1});
        }
    }
}
