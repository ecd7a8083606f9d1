/// <summary>
/// Every value is keyed by TankRarity, and upgrade values also by level, so tanks of equal rarity
/// share one upgrade curve.
/// </summary>
public interface ITankBlueprintCfgData : ICfgData
{
    /// <summary>
    /// 根据坦克品质获取坦克最高等级
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <returns></returns>
    int GetMaxLevel(TankRarity tankRarity);

    /// <summary>
    /// 获取重复装甲可兑换的金币
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <returns></returns>
    int GetExchageGold(TankRarity tankRarity);

    /// <summary>
    /// 捐赠奖励，捐赠得蓝图数量
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <returns></returns>
    int GetDonateReward(TankRarity tankRarity);

    /// <summary>
    /// 根据坦克品质和坦克等级获取升级所需要的蓝图数量
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    int GetMaxBlueprint(TankRarity tankRarity, int level);

    /// <summary>
    /// 根据坦克品质和坦克等级获取升级所需的金币数量
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    int GetUpragdeGold(TankRarity tankRarity, int level);

    /// <summary>
    ///  根据坦克品质和坦克等级获取升级所获得的蓝图数量
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    int GetUpgradeBlueprint(TankRarity tankRarity, int level);

    /// <summary>
    /// 获取升级奖励经验值
    /// </summary>
    /// <param name="tankRarity"></param>
    /// <param name="level">升级前的等级</param>
    /// <returns></returns>
    int GetUpgradeRewardExp(TankRarity tankRarity, int level);

    /// <summary>
    /// Keyed by rarity alone, like GetExchageGold and GetDonateReward.
    /// </summary>
    int GetDonationEqu(TankRarity tankRarity);
}
