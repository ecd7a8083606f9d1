/*
 * Tracks one player's record for a single ActMode: its period, settlement state, win and loss
 * counts, entry count, box and per-stage rewards. Config data from CfgDataCollection supplies the
 * ticket price, the reward stages and the period timing. GetJoinPrice, HasAnyStageReward and
 * GetStatus combine that config with these fields. GetStatus reads the trusted client clock and
 * also writes repeatCnt and state when the config reports a different period, so calling it
 * changes the record. ReceiveReward drops a stage's local entry before sending the claim request
 * to the server, and the Classic3v3 subclass adds a month field that its reset clears.
 */
using System.Collections.Generic;

public class ActModeRecord
{
    public ActMode actMode;
    public int periodId;
    /// <summary>
    /// GetStatus treats any nonzero value as participating or awaiting settlement.
    /// </summary>
    public int state;   //参与赏金模式后的状态, 0未结算, 1结算
    public int successCnt;
    public int failCnt;
    /// <summary>
    /// GetJoinPrice gives the free first entry only while this is 0, and GetStatus sets it back to
    /// 0 when the period id differs.
    /// </summary>
    public int repeatCnt;   //第几次进入或重进赏金模式战斗
    public int boxId;
    /// <summary>
    /// Keyed by stage number; a stage with no entry counts as having no reward and as not received.
    /// </summary>
    public Dictionary<int, ActModeStageReward> stageReward;

    /// <summary>
    /// This is 43200 seconds; outside a period, GetStatus shows the advance notice when the
    /// config's timeToEnd falls below it.
    /// </summary>
    private static int AdvanceNoticeTime = 12 * 60 * 60;  //提前定时红点时间
    /// <summary>
    /// For 43200 seconds after the stored period's end, GetStatus can still report pending
    /// settlement or a deferred reward.
    /// </summary>
    private static int DelayNoticeTime = 12 * 60 * 60;  //期数计算后定时延时时间

    public ActModeRecord()
    {
        stageReward = new Dictionary<int, ActModeStageReward>();
    }

    /// <summary>
    /// Virtual so that subclasses can clear their own fields after calling base; actMode is kept,
    /// and stageReward is emptied rather than replaced.
    /// </summary>
    public virtual void ResetRecord()
    {
        periodId = 0;
        state = 0;
        successCnt = 0;
        failCnt = 0;
        repeatCnt = 0;
        boxId = 0;
        stageReward.Clear();
    }

    /// <summary>
    /// With no ticket config the result is Cost.None; a first-free ticket is Free only before any
    /// entry (repeatCnt 0), and otherwise the configured price applies.
    /// </summary>
    public Cost GetJoinPrice()
    {
        var ticketItem = CfgDataCollection.GetActModeCfgData().GetActModeTicketItem(actMode);
        if (ticketItem == null)
            return Cost.None;
        if (ticketItem.firstFree && repeatCnt == 0)
        {
            return Cost.Free;
        }

        return ticketItem.price;
    }

    /// <summary>
    /// True only for a reached stage (stage &lt;= successCnt) with a stored, unclaimed entry
    /// holding at least one reward; for example, with successCnt 2, stage 3 is false whatever its
    /// entry holds.
    /// </summary>
    public bool HasStageReward(int stage)
    {
        //达成阶段且领奖数量大于0且未领奖
        if (stage <= successCnt)
        {
            ActModeStageReward info = null;
            if (stageReward.TryGetValue(stage, out info) && !info.isReceived && info.stageReward.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsStageRewardReceived(int stage)
    {
        ActModeStageReward info = null;
        if (stageReward.TryGetValue(stage, out info))
        {
            return info.isReceived;
        }
        return false;
    }

    public bool HasAnyStageReward()
    {
        bool flag = false;
        // The stage list comes from config, so stages that are stored in stageReward but missing
        // from that list are never checked.
        var stageList = CfgDataCollection.GetActModeCfgData().GetRewardStageList(actMode);
        foreach (var stage in stageList)
        {
            var flag1 = HasStageReward(stage);
            if (flag1)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }

    public ActModeStageReward GetActModeStageReward(int stage)
    {
        ActModeStageReward info = null;
        stageReward.TryGetValue(stage, out info);
        return info;
    }

    /// <summary>
    /// The reward is logged for analytics before the entry is removed; afterwards both
    /// HasStageReward and IsStageRewardReceived return false for this stage.
    /// </summary>
    public void ReceiveReward(int stage)
    {
        var reward = GetActModeStageReward(stage) != null ? GetActModeStageReward(stage).stageReward : null;
        if (reward != null)
        {
            GameAnalysis.RewardData(reward, GameAnalysis.RewardSource.赏金模式阶段奖励);
        }
        //移除领奖记录
        stageReward.Remove(stage);

        // The request carries the mode name and the stage number.
        MonoSingleton<Server>.Inst.HandRequest("ReceiveActModeStageReward", actMode.ToString(), stage);
    }

    public ActModeStatus GetStatus()
    {
        var statu = ActModeStatus.Hide;

        //开赛期间
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        int actModePeriodId;
        double timeToEnd;
        CfgDataCollection.GetActModeCfgData().CalcActModePeriodStatus(now, actMode, out actModePeriodId, out timeToEnd);

        // A period id above 0 means the current time falls inside a period of this mode.
        if (actModePeriodId > 0)
        {
            //如果期数标记不一致, 则重置赏金模式记录
            if (periodId != actModePeriodId)
            {
                // Only repeatCnt and state are reset here, and periodId keeps its old value, so
                // this branch is taken again on later calls while the ids differ.
                repeatCnt = 0;//进赛赛前意味着新的周期, 重置此参数
                state = 0;
                statu = ActModeStatus.WaitParticipate;
            }
            else
            {
                //重置期数内但未参加
                if (state == 0)
                {
                    // A record that is unsettled but has a box id above 0 reads as having received
                    // the completion reward.
                    if (boxId > 0)
                    {
                        statu = ActModeStatus.GotCompleteReward;
                    }
                    else
                    {
                        statu = ActModeStatus.WaitParticipate;
                    }
                }
                else //参加了且未结算则表示参赛中
                {
                    statu = ActModeStatus.Participating;
                }
            }
        }
        else if (timeToEnd < AdvanceNoticeTime)
        {
            //赛前红点通知
            statu = ActModeStatus.AdvanceNotice;
        }
        else
        {
            //赛后红点通知
            ActModePeriodItem preItem = null;
            // With no stored period, or when config has no item for it, nothing is shown.
            if (periodId > 0)
            {
                preItem = CfgDataCollection.GetActModeCfgData().GetPeriod(actMode, periodId);
            }

            if (preItem == null)
            {
                statu = ActModeStatus.Hide;
                return statu;
            }

            var sEtime = preItem.endTime;
            // Seconds since the stored period ended; 3 hours after the end gives 10800, which is
            // below 43200, so the settlement checks below apply.
            var deltaTime = now - sEtime;
            var result = deltaTime.TotalSeconds;

            if (result < DelayNoticeTime)
            {
                // Inside that window, state 0 with a box gives the deferred reward, state 0
                // without a box hides the entry, and any other state shows pending settlement.
                if (state == 0)
                {
                    if (boxId > 0)
                    {
                        statu = ActModeStatus.GotDeferReward;
                    }
                    else
                    {
                        statu = ActModeStatus.Hide;
                    }
                }
                else
                {
                    statu = ActModeStatus.DeferCalc;
                }
            }
            else
            {
                statu = ActModeStatus.Hide;
            }
        }
        return statu;
    }

    public override string ToString()
    {
        return string.Format("[ActModeRecord: actMode={0}, periodId={1}, state={2}, successCnt={3}, failCnt={4}, repeatCnt={5}, boxId={6}]",
            actMode, periodId, state, successCnt, failCnt, repeatCnt, boxId);
    }
}

public class ActModeRecord_Classic3v3 : ActModeRecord
{
    /// <summary>
    /// ResetRecord clears this to an empty string, and ToString appends it to the base text.
    /// </summary>
    public string month;//UTC时间戳(秒), 每月开始时间

    public ActModeRecord_Classic3v3()
    {
    }

    public override void ResetRecord()
    {
        base.ResetRecord();
        month = string.Empty;
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" [ActModeRecord_Classic3v3: month={0}]", month);
    }
}

/// <summary>
/// One stage's reward entry, made of a claimed flag and its reward items; the list starts empty
/// rather than null, so HasStageReward can read its Count directly.
/// </summary>
public class ActModeStageReward
{
    public bool isReceived;
    public List<RewardContentItem> stageReward = new List<RewardContentItem>();
}
