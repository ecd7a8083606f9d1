/*
 * Tracks each tank's stamina as one stored server timestamp, not a point count. Points are derived
 * on demand as the time elapsed since that timestamp divided by the tank's configured recovery
 * interval, capped at the configured maximum. GetStaminaPoint does that derivation, and
 * HasStaminaPoint, TimeToRecorver and RecoverStamina build on it. ReduceStamina spends a point by
 * moving the timestamp forward. LoadProfile and RestoreProfile carry the timestamps through JSON,
 * and RecoverStamina charges the player wallet at the CalcRecorverPrice price before sending a
 * server request.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 坦克体力存档
/// </summary>
public class TankStaminaProfile : ITankStaminaProfile
{
    /// <summary>
    /// 坦克id，体力信息 key => 坦克id, value => 上次回复体力时间
    /// </summary>
    private Dictionary<int, double> recordDic;

    public TankStaminaProfile()
    {
        recordDic = new Dictionary<int, double>();
    }

    public void LoadProfile(string content)
    {
        // Clearing first drops entries from any earlier load. Any exception is swallowed, so only
        // the pairs read before a bad key or value remain.
        recordDic.Clear();

        try
        {
            var dic = Json.Deserialize(content) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (var pair in dic)
                {
                    // JSON object keys are strings, so the tank id is parsed back to int here.
                    recordDic[int.Parse(pair.Key)] = Convert.ToDouble(pair.Value);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public string RestoreProfile()
    {
        // The int keys become JSON object keys, which is the string form that LoadProfile parses
        // back with int.Parse.
        return Json.Serialize(recordDic);
    }
    
    /// <summary>
    /// 获取体力点
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public int GetStaminaPoint(int tankId, out float timeToNextPoint)
    {
        int result = 0;

        //每点体力点回复时间间隔
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
        // A tank with no config gets int.MaxValue as its interval, so it effectively never regains
        // a point.
        int intervalTime = tankInfo == null ? int.MaxValue : tankInfo.RecoverOilInverval;
        //体力点最大值
        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;

        //坦克体力点上次计算时间
        double lastRecorverTime = 0;
        // A tank with no record keeps 0, so the elapsed time is the whole server timestamp and the
        // tank reads as full.
        recordDic.TryGetValue(tankId, out lastRecorverTime);
        double now = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        double diff = now - lastRecorverTime;
        // A stored time later than server time counts as no elapsed time rather than as negative
        // points.
        if (diff < 0)
        {
            diff = 0;
        }

        //坦克体力计算
        double p = diff / intervalTime;
        // Example with interval 600 and max 5: elapsed 1500 gives p = 2.5, so the result is 2
        // points with 600 - 300 = 300 seconds to the next point. Elapsed 3000 or more gives 5
        // points and 0 seconds.
        if (p >= maxStaminaPoint)
        {
            result = maxStaminaPoint;
            timeToNextPoint = 0;
        }
        else
        {
            result = Mathf.FloorToInt((float)p);
            float lastIntervalTime = (float)(diff % intervalTime);
            timeToNextPoint = intervalTime - lastIntervalTime;
        }

        return result;
    }

    /// <summary>
    /// 有体力点
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public bool HasStaminaPoint(int tankId)
    {
        float timeToNextPoint = 0;
        int point = GetStaminaPoint(tankId, out timeToNextPoint);
        return point > 0;
    }

    /// <summary>
    /// 体力回满需要
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public float TimeToRecorver(int tankId)
    {
        float result = 0;

        //每点体力点回复时间间隔
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
        int intervalTime = tankInfo == null ? int.MaxValue : tankInfo.RecoverOilInverval;
        //体力点最大值
        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;

        //计算出体力值
        float currentOffsetTime = 0;
        int currentPoint = GetStaminaPoint(tankId, out currentOffsetTime);
        if (currentPoint >= maxStaminaPoint)
        {
            result = 0;
        }
        else
        {
            // The point in progress needs only timeToNextPoint and each later point a full
            // interval. With max 5, 2 points, interval 600 and 300 left, this gives 2 * 600 + 300
            // = 1500.
            result = (maxStaminaPoint - currentPoint - 1) * intervalTime + currentOffsetTime;
        }
        return result;
    }

    /// <summary>
    /// 一定时间信财回复体力的消耗
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public Cost CalcRecorverPrice(float seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        //读取表中的A1
        float a1 = CfgDataCollection.GetMiscCfgData(true).StaminaA1;
        // Rounds up, so a partial A1 block costs a full unit: 1500 seconds with A1 = 60 costs 25.
        int cost = Mathf.CeilToInt(seconds / a1);

        var costData = new Cost(CostType.ZS, cost);
        return costData;
    }

    /// <summary>
    /// 回复体力
    /// </summary>
    /// <param name="tankId"></param>
    public void RecoverStamina(int tankId)
    {
        //假如不需要回体力
        float timeToRecover = TimeToRecorver(tankId);
        // Already full stamina returns without any charge.
        if (timeToRecover <= 0)
        {
            return;
        }

        //计算代价，看信财是否足够
        Cost cost = CalcRecorverPrice(timeToRecover);
        // If the wallet can't cover the price, nothing is charged or sent. In either case this
        // method leaves recordDic unchanged.
        if (ProfileMgr.PlayerWallet.IsMoneyEnough(cost))
        {
            ProfileMgr.PlayerWallet.ConsumeCost(cost);
            MonoSingleton<Server>.Inst.HandRequest("RecoverStamina", new object[] { tankId });
        }
    }

    /// <summary>
    /// 获取最大时间(体力点回满花费的时间)
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public int GetTotalStaminaRecoverNeedTime(int tankId)
    {
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
        int intervalTime = tankInfo == null ? int.MaxValue : tankInfo.RecoverOilInverval;
        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;
        
        // This is the time to fill from empty and does not depend on the tank's current stamina.
        int result = intervalTime * maxStaminaPoint;
        return result;
    }

    /// <summary>
    /// 消耗体力
    /// </summary>
    /// <param name="tankId"></param>
    public void ReduceStamina(int tankId)
    {
        //每点体力点回复时间间隔
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
        int intervalTime = tankInfo == null ? int.MaxValue : tankInfo.RecoverOilInverval;
        //体力点最大值
        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;

        //坦克体力点上次计算时间
        double lastRecorverTime = 0;
        recordDic.TryGetValue(tankId, out lastRecorverTime);
        double now = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        double diff = now - lastRecorverTime;
        if (diff < 0)
        {
            diff = 0;
        }

        //坦克体力计算
        double p = diff / intervalTime;
        // Spending a point moves the stored time forward instead of decrementing a count. When p
        // is above 1 it moves by one interval, which keeps partial progress. When p is 1 or less
        // the time resets to now, so points and progress drop to zero.
        if (p >= maxStaminaPoint)
        {
            // From full, the stored time becomes (max - 1) intervals before now, so p is exactly
            // max - 1. With interval 600 and max 5 this is now - 2400, which gives 4 points and no
            // partial progress.
            recordDic[tankId] = now - (maxStaminaPoint - 1) * intervalTime;
        }
        else if (p > 1)
        {
            //减少体力
            recordDic[tankId] = lastRecorverTime + intervalTime;
        }
        else
        {
            //减少体力
            recordDic[tankId] = now;
        }
    }
}
