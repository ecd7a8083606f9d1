/*
 * Answers blueprint questions for a tank rarity, or a rarity and a level, from a TankBlueprintData
 * asset that LoadConfig must load first. Rarity-only lookups use the enum's integer value as the
 * key, and level-dependent lookups add the level to it. Each getter returns a fixed fallback when
 * its row is missing: 0 for most values, int.MaxValue for the blueprint cap and the upgrade costs,
 * and 1 for the donation value.
 */
using System.Xml.Serialization;
using UnityEngine;
 

public class TankBlueprintCfgData : ITankBlueprintCfgData, ICfgData 
{
    #region Member

    private TankBlueprintData _tankBlueprintData;

    #endregion Member

    #region Constructor

    public TankBlueprintCfgData()
    {
        
    }

    #endregion Constructor


    #region Functions

    public void LoadConfig()
    {
        _tankBlueprintData = Loader.ScriptableConfigLoader<TankBlueprintData>("TankBlueprintData");
    }

   

    /// <summary>
    /// 坦克图纸最大等级
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <returns>最大等级</returns>
    public int GetMaxLevel(TankRarity tankRarity)
    {
        int MaxLevel = 0;
        int tankRarityN = (int)tankRarity;

        // TryGetValue already yields 0 on a miss; the branch keeps an unknown rarity at a max
        // level of 0.
        if (!_tankBlueprintData.MaxLevelDic.TryGetValue(tankRarityN, out MaxLevel))
        {
            MaxLevel = 0;
        }
        return MaxLevel;
    }

    /// <summary>
    /// 图纸兑换金币数(达到最大等级后自动兑换)
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <returns>图纸兑换金币数</returns>
    public int GetExchageGold(TankRarity tankRarity)
    {
        int ExchageGold = 0;
        int tankRarityN = (int)tankRarity;

        if (!_tankBlueprintData.ExchangeGoldDic.TryGetValue(tankRarityN, out ExchageGold))
        {
            ExchageGold = 0;
        }
        return ExchageGold;
    }

    /// <summary>
    /// 图纸捐献奖励
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <returns>图纸捐献奖励</returns>
    public int GetDonateReward(TankRarity tankRarity)
    {
        int DonateReward = 0;
        int tankRarityN = (int)tankRarity;

        if (!_tankBlueprintData.DonateRewardDic.TryGetValue(tankRarityN, out DonateReward))
        {
            DonateReward = 0;
        }
        return DonateReward;
    }

    /// <summary>
    /// 坦克图纸最大数量
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <param name="level">等级</param>
    /// <returns>最大数量</returns>
    public int GetMaxBlueprint(TankRarity tankRarity, int level)
    {
        // The row is the rarity value plus the level, e.g. a rarity valued 100 at level 3 reads
        // row 103. Rows stay distinct only while rarity values are spaced further apart than the
        // level range.
        int row = (int)tankRarity + level;
        int MaxBlueprint = 0;
        if (!_tankBlueprintData.MaxBlueprintDic.TryGetValue(row, out MaxBlueprint))
        {
            // A missing row yields int.MaxValue, the largest int, so no blueprint count can exceed
            // the cap.
            MaxBlueprint = int.MaxValue;
        }
        
        return MaxBlueprint;
    }

    /// <summary>
    /// 坦克图纸升级需要的金币数
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <param name="level">等级</param>
    /// <returns>升级需要的金币数</returns>
    public int GetUpragdeGold(TankRarity tankRarity, int level)
    {
        int row = (int)tankRarity + level;
        int UpragdeGold = 0;
        if (!_tankBlueprintData.UpgradeNeedGoldDic.TryGetValue(row, out UpragdeGold))
        {
            // A missing row makes the gold requirement int.MaxValue, the largest value an int can
            // hold.
            UpragdeGold = int.MaxValue;
        }

        return UpragdeGold;
    }

    /// <summary>
    /// 坦克图纸升级需要的图纸数量
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <param name="level">等级</param>
    /// <returns>升级需要的图纸数量</returns>
    public int GetUpgradeBlueprint(TankRarity tankRarity, int level)
    {
        // Uses the same rarity-plus-level row as the gold cost, and a missing row likewise asks
        // for int.MaxValue blueprints.
        int row = (int) tankRarity + level;
        int UpgradeBlueprint = 0;
        if (!_tankBlueprintData.UpgradeNeedBlueprintDic.TryGetValue(row, out UpgradeBlueprint))
        {
            UpgradeBlueprint = int.MaxValue;
        }

        return UpgradeBlueprint;
    }

    /// <summary>
    /// 图纸升级后获得经验量
    /// </summary>
    /// <param name="tankRarity">坦克稀有度</param>
    /// <param name="level">等级</param>
    /// <returns>经验量</returns>
    public int GetUpgradeRewardExp(TankRarity tankRarity, int level)
    {
        int row = (int)tankRarity + level;
        int UpgradeRewardExp = 0;
        if (!_tankBlueprintData.UpgradeRewardExpDic.TryGetValue(row, out UpgradeRewardExp))
        {
            // A missing row grants no experience.
            UpgradeRewardExp = 0;
        }
        
        return UpgradeRewardExp;
    }


    public int GetDonationEqu(TankRarity tankRarity)
    {
        int value = 0;
        // Unlike the other rarity-only getters, a missing rarity yields 1 here instead of 0.
        if (!_tankBlueprintData.DonateEquDic.TryGetValue((int)tankRarity, out value))
        {
            value = 1;
        }

        return value;
    }

    #endregion Functions
}
