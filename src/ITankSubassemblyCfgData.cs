/*
 * Declares subassembly configuration by type and level: price for a given tank, upgrade experience
 * reward, effect values by kind, and maximum level.
 */
using System.Collections.Generic;


public interface ITankSubassemblyCfgData : ICfgData
{
    Cost GetPrice(int tankId, TankSubassemblyType sType, int level);

    int GetUpgradeRewardExp(TankSubassemblyType sType, int level);

    IDictionary<TankSubassemblyEffect, float> GetEffect(TankSubassemblyType sType, int level);

    int GetMaxLevel(TankSubassemblyType sType);
}
