/// <summary>
/// Holds one battle chest slot and derives its countdown from server timestamps. In the Timing
/// state the chest is counting down while fewer than sustain seconds have passed since startTime,
/// and it can open once they have. Outside Timing, the time left is the full duration, cut to 80%
/// and rounded up for VIP players. A static helper turns remaining time into a diamond cost.
/// </summary>
public class BattleChest
{
    public string slotId;
    public int league;
    public int chestId;
    public BattleChestState chestState;
    public double startTime;
    public int sustain;

    public bool IsCountingDown
    {
        get
        {
            if (chestState == BattleChestState.Timing)
            {
                var now = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
                if (now - startTime < sustain)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool CanOpen
    {
        get
        {
            if (chestState == BattleChestState.Timing)
            {
                var now = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
                if (now - startTime >= sustain)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public double Time2Finish
    {
        get
        {
            double time2Finish = 0;
            if (chestState == BattleChestState.Timing)
            {
                var serverTimestamp = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
				// Remaining seconds, clamped at 0; for example, sustain 600 with 450 seconds
				// elapsed gives 150.
				time2Finish = sustain - (serverTimestamp - startTime);
                if (time2Finish < 0)
                {
                    time2Finish = 0;
                }
            }
            else 
            {
                time2Finish = RealSustain;
            }
			return time2Finish;
        }
    }

    public int RealSustain {
        get {
            if (chestState == BattleChestState.Timing)
            {
                return sustain;
            }
            else 
            {
                // VIP players get 80% rounded up, so sustain 3601 gives ceil(2880.8) = 2881;
                // chests in the Timing state keep the raw sustain.
                return ProfileMgr.VipProfile.IsVip() ? UnityEngine.Mathf.CeilToInt(sustain * 0.8f) : sustain;
            }
        }
    }

    public static int CalcForceOpenNeedDiamond(float leftTime)
    {
        // The cost is the left time divided by the config divisor, rounded up; 100 seconds with a
        // divisor of 30 needs 4 diamonds.
        return UnityEngine.Mathf.CeilToInt(leftTime / CfgDataCollection.GetMiscCfgData().BCAdvDiamondArg);
    }

    public override string ToString()
    {
        return string.Format("[BattleChest: slotId={0}, league={1}, chestId={2}, chestState={3}, startTime={4}, sustain={5}]", slotId,
            league, chestId, chestState, startTime, sustain);
    }
}
