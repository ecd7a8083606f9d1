/*
 * Declares per-tank turret configuration: turret, armor and barrel id lists, with barrels scoped
 * to one turret. It also covers tree nodes, turret price, attribute bonuses and match factor.
 */
using System.Collections.Generic;

public interface ITurretCfgData : ICfgData
{
    List<int> GetAllTurret(int tankId);

    List<int> GetAllBarrel(int tankId, int turretId);

    List<int> GetAllArmor(int tankId);

    List<TurretTreeNode> GetTurretTreeNodes(int tankId);

    Cost GetTurretPrice(int tankId, int turretId);

    Dictionary<TankAttrType, float> GetAddAttr(int tankId, int turretId);

    float GetMatchFactor(int tankId, int turretId);
}
