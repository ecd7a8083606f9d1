/*
 * Computes a supply box id from an ord id, a random value and a probability table.
 */
using System.Collections.Generic;

public interface IBattleSupplyBoxOrdCfgData : ICfgData
{
    int CalcSupplyBoxId(int ordId, int randomValue, Dictionary<int, float> probDic);
}
