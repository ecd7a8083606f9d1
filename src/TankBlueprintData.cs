using UnityEngine;

/// <summary>
/// Blueprint tables keyed by rarity (the upgrade ones by rarity plus level).
/// </summary>
public class TankBlueprintData : ScriptableObject
{
    public IntIntDictionary MaxLevelDic = new IntIntDictionary();

    public IntIntDictionary ExchangeGoldDic = new IntIntDictionary();

    public IntIntDictionary DonateRewardDic = new IntIntDictionary();

    public IntIntDictionary DonateEquDic = new IntIntDictionary();

    public IntIntDictionary MaxBlueprintDic = new IntIntDictionary();

    public IntIntDictionary UpgradeNeedGoldDic = new IntIntDictionary();

    public IntIntDictionary UpgradeNeedBlueprintDic = new IntIntDictionary();

    public IntIntDictionary UpgradeRewardExpDic = new IntIntDictionary();
}
