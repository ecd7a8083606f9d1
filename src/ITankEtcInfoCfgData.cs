using System.Collections.Generic;

/// <summary>
/// Tanks are looked up by id or by TankEtcInfo; the unlock check exists in both forms.
/// </summary>
public interface ITankEtcInfoCfgData:ICfgData
{
    TankEtcInfo GetTankEtcInfo(int id);

    List<int> GetAllCfgTanks();

    List<TankEtcInfo> GetAllTankInfo();

    bool IsValidTankId(int id);

    TankRarity GetTankRarity(int tankId);

    TankType GetTankType(int tankId);

    /// <summary>
    /// Results come back through ref, so callers must assign flag and cost before the call.
    /// </summary>
    void GetPurchaseInfo(int tankId, ref int flag, ref Cost cost);

    /// <summary>
    /// 是否推送坦克
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool IsPushTank(int tankId);

    /// <summary>
    /// 是否可以提前购买
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool CanAdvanceBuy(int tankId);

    /// <summary>
    /// 某个坦克是否被解锁
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    bool IsTankUnlockedByInfo(TankEtcInfo info);

    /// <summary>
    /// 某个坦克是否被解锁
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool IsTankUnlocked(int tankId);
}
