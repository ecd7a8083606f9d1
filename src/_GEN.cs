/*
 * Holds two player profile records filled from MiniJSON dictionaries, with reputation also written
 * back to one. Reputation gates battles at 60 points and gives the seconds left until timed
 * recovery reaches that level, asking the server to update it once due. A score chest can be
 * claimed through a server request once its id is set and the score meets the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReputationProfile : IReputationProfile
{
    public const float BattleReputationValue = 60f;
    public const int TwoHours = 7200;

    public ReputationProfile()
    {
    }

    public int ReputationValue { get; set; }

    public int DeliverTime { get; set; }

    public bool CanBattle()
    {
        if (ReputationValue < BattleReputationValue)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads the same "time" and "value" keys that RestoreProfile writes; input that is not a
    /// dictionary leaves both properties unchanged.
    /// </summary>
    public void LoadProfile(string json)
    {
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (data != null)
        {
            DeliverTime = int.Parse(data["time"].ToString());
            ReputationValue = int.Parse(data["value"].ToString());
        }
    }

    public string RestoreProfile()
    {
        Dictionary<string, object> data = new Dictionary<string, object>
        {
            { "time", DeliverTime },
            { "value", ReputationValue }
        };
        return MiniJSON.Json.Serialize(data);
    }

    public void AddReputationValue(int value)
    {
        ReputationValue += value;
        // Keeps the value within 0 to 100 after any gain or loss.
        ReputationValue = Mathf.Clamp(ReputationValue, 0, 100);
    }

    public int RefreshReputationValue()
    {
        if (ReputationValue < BattleReputationValue)
        {
            // Positive while fewer than two hours have passed since DeliverTime, zero or below
            // once they have.
            double sinceDeliver = (double)TwoHours - (MonoSingleton<TimeManager>.Inst.ServerTimestamp - DeliverTime);
            // Whole two-hour steps needed to reach 60, e.g. value 45 with recovery 10 gives
            // ceil(1.5) = 2 steps, so 14400 seconds.
            int recoverDuration = Mathf.CeilToInt((BattleReputationValue - ReputationValue) / CfgDataCollection.GetMiscCfgData(true).RecoveryReputationValue) * TwoHours;
            int remaining = DeliverTime + recoverDuration - (int)MonoSingleton<TimeManager>.Inst.ServerTimestamp;
            if (remaining <= 0 || sinceDeliver <= 0d)
            {
                MonoSingleton<Server>.Inst.HandRequest("UpdateReputation", new object[] { 0 });
            }
            // Seconds left until recovery reaches 60, negative once that point has passed.
            return remaining;
        }
        return 0;
    }
}

public class ScoreChestProfile : IScoreChestProfile
{
    private int chestId = -1;

    public ScoreChestProfile()
    {
    }

    public void LoadProfile(string content)
    {
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (data != null)
        {
            CurrentScore = DataUtil.TryGetInt(data, "score", 0);
            TargetScore = DataUtil.TryGetInt(data, "target", 0);
            chestId = DataUtil.TryGetInt(data, "id", -1);
        }
        else
        {
            // Without data, the -1 chest id keeps CanReceive false.
            CurrentScore = -1;
            TargetScore = 0;
            chestId = -1;
        }
    }

    public void ReceiveScoreChest()
    {
        if (CanReceive)
        {
            MonoSingleton<Server>.Inst.HandRequest("ReceiveScoreChest", new object[0]);
        }
    }

    public int CurrentScore { get; private set; }

    public int TargetScore { get; private set; }

    public bool CanReceive
    {
        get
        {
            if (chestId < 0)
            {
                return false;
            }
            return CurrentScore >= TargetScore;
        }
    }

    public int ChestId
    {
        get { return chestId; }
    }
}
