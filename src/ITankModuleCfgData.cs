/// <summary>
/// Declares module configuration by module type and level: price for a given tank, maximum level,
/// attribute type and value, required subassembly level, and upgrade experience reward.
/// </summary>
public interface ITankModuleCfgData:ICfgData
{
    Cost GetPrice(int tankId, TankModuleType moduleType, int level);

    int GetMaxLevel(TankModuleType moduleType);

    float GetAttrValue(TankModuleType moduleType, int level);

    TankAttrType GetAttrType(TankModuleType moduleType);

    int GetRequireSubassemblyLevel(TankModuleType moduleType, int level);

    int GetUpgradeRewardExp(TankModuleType moduleType, int level);
}
