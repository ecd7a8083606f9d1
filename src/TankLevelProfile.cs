using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tank levels by tank id, loaded from a JSON object whose keys are tank ids written as strings. A
/// tank with no entry is at level 1.
/// </summary>
public class TankLevelProfile : ITankLevelProfile
{
    private const int MinLevel = 1;

    private readonly Dictionary<int, int> _levelDic = new Dictionary<int, int>();

    public void LoadProfile(string content)
    {
        _levelDic.Clear();
        var dict = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (dict == null)
        {
            return;
        }
        foreach (var item in dict)
        {
            int tankId;
            if (int.TryParse(item.Key, out tankId))
            {
                _levelDic[tankId] = Convert.ToInt32(item.Value);
            }
        }
    }

    public int GetTankLevel(int tankId)
    {
        int level;
        if (!_levelDic.TryGetValue(tankId, out level) || level < MinLevel)
        {
            level = MinLevel;
        }
        return level;
    }

    /// <summary>
    /// The level the owned blueprints would reach if every affordable upgrade were made in a row.
    /// </summary>
    public int GetTankUpgradeToLevelWithOwnedBp(int tankId)
    {
        var cfgData = CfgDataCollection.GetTankBlueprintCfgData(true);
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(tankId);
        int maxLevel = cfgData.GetMaxLevel(rarity);
        int level = GetTankLevel(tankId);
        int blueprint = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
        while (level < maxLevel)
        {
            int need = cfgData.GetUpgradeBlueprint(rarity, level);
            if (blueprint < need)
            {
                break;
            }
            blueprint -= need;
            level++;
        }
        return level;
    }

    public float GetUpgradeBlueprintProgress(int tankId)
    {
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(tankId);
        int need = CfgDataCollection.GetTankBlueprintCfgData(true).GetUpgradeBlueprint(rarity, GetTankLevel(tankId));
        if (need <= 0)
        {
            return 1f;
        }
        return Mathf.Clamp01((float)ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId) / need);
    }

    /// <summary>
    /// The caller has already taken the gold and blueprints; this raises the level and tells the
    /// server.
    /// </summary>
    public bool UpgradeTank(int tankId)
    {
        if (IsLevelFull(tankId))
        {
            return false;
        }
        _levelDic[tankId] = GetTankLevel(tankId) + 1;
        MonoSingleton<Server>.Inst.HandRequest("UpgradeTank", tankId);
        return true;
    }

    public bool IsLevelFull(int tankId)
    {
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(tankId);
        return GetTankLevel(tankId) >= CfgDataCollection.GetTankBlueprintCfgData(true).GetMaxLevel(rarity);
    }

    public int GetCanUpgradeTankNum()
    {
        int count = 0;
        foreach (int tankId in ProfileMgr.TankProfile.GetOwnedTanks())
        {
            if (MeetAllUpgradeConditions(tankId))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Owned, not at full level, with the blueprints and the gold the next level asks for.
    /// </summary>
    public bool MeetAllUpgradeConditions(int tankId)
    {
        if (!ProfileMgr.TankProfile.IsOwned(tankId) || IsLevelFull(tankId))
        {
            return false;
        }
        var cfgData = CfgDataCollection.GetTankBlueprintCfgData(true);
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(tankId);
        int level = GetTankLevel(tankId);
        if (ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId) < cfgData.GetUpgradeBlueprint(rarity, level))
        {
            return false;
        }
        return ProfileMgr.PlayerWallet.IsMoneyEnough(new Cost(CostType.JB, cfgData.GetUpragdeGold(rarity, level)));
    }
}
