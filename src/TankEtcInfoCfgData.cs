/*
 * Holds miscellaneous per-tank info from a TankEtcInfoData asset and derives rarity, type, unlock
 * state and purchase options from it. LoadConfig loads the asset and fills two cached lists, one
 * of ids and one of info objects, in the dictionary's enumeration order. Lookups by id go to the
 * dictionary, while the predecessor search scans the info list. Unlock checks read the player's
 * level and best league through ProfileMgr, and GetPurchaseInfo combines push status, unlock state
 * and CanAdvanceBuy into a flag and a cost.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
 

public class TankEtcInfoCfgData : ITankEtcInfoCfgData, ICfgData
{
    #region Member

    /// <summary>
    /// 缓存ID列表
    /// </summary>
    private List<int> tankIdList;
    /// <summary>
    /// Info objects in the same order as tankIdList; FindPreSameUnlockTypeTank scans this list.
    /// </summary>
    private List<TankEtcInfo> tankInfoList;

    private TankEtcInfoData tankEtcInfoData;

    #endregion Member

    #region Constructor

    public TankEtcInfoCfgData()
    {
        tankIdList = new List<int>();
        tankInfoList = new List<TankEtcInfo>();
        
    }

    #endregion Constructor


    #region Functions


    /// <summary>
    /// 加载
    /// </summary>
    public void LoadConfig()
    {
        tankEtcInfoData = Loader.ScriptableConfigLoader<TankEtcInfoData>("TankEtcInfoData");

        // The same list instances are cleared and refilled, so references handed out earlier show
        // the reloaded content.
        tankIdList.Clear();
        tankInfoList.Clear();

        foreach (var info in tankEtcInfoData.InfoDataDic.Values)
        {
            tankIdList.Add(info.Id);
            tankInfoList.Add(info);
        } 
    }

    /// <summary>
    /// 获得坦克杂项信息
    /// </summary>
    /// <param name="id">坦克ID</param>
    /// <returns>坦克杂项信息对象指针</returns>
    public TankEtcInfo GetTankEtcInfo(int id)
    {
        TankEtcInfo info = null;
        tankEtcInfoData.InfoDataDic.TryGetValue(id, out info);
        // Returns null for an unknown id.
        return info;
    }

    /// <summary>
    /// 获得所有配置的坦克ID列表
    /// </summary>
    /// <returns>ID列表</returns>
    public List<int> GetAllCfgTanks()
    {
        // Returns the cached list itself, so callers see later reloads, and any change they make
        // alters the cache.
        return tankIdList;
    }

    public List<TankEtcInfo> GetAllTankInfo()
    {
        return tankInfoList;
    }


    /// <summary>
    /// 是否是有效的坦克ID
    /// </summary>
    /// <param name="id">坦克ID</param>
    /// <returns>是否有效</returns>
    public bool IsValidTankId(int id)
    {
        return tankEtcInfoData.InfoDataDic.ContainsKey(id);
    }

    /// <summary>
    /// 获取坦克稀有度
    /// </summary>
    /// <param name="tankId">坦克id</param>
    /// <returns>坦克稀有度</returns>
    public TankRarity GetTankRarity(int tankId)
    {
        TankEtcInfo tankInfo = GetTankEtcInfo(tankId);
        // An unknown tank reads as rarity value 0, while GetTankType below uses type value 1.
        return (TankRarity)(tankInfo == null ? 0 : (int)tankInfo.TankRarity);
    }

    public TankType GetTankType(int tankId)
    {
        TankEtcInfo tankInfo = GetTankEtcInfo(tankId);
        return (TankType)(tankInfo == null ? 1 : (int)tankInfo.TankType);
    }

    /// <summary>
    /// 判断指定坦克是否解锁(根据坦克基础数据属性值)
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns>已经解锁返回 true 否则返回 false</returns>
    public bool IsTankUnlocked(int tankId)
    {
        TankEtcInfo info = GetTankEtcInfo(tankId);
        return IsTankUnlockedByInfo(info);
    }

    public bool IsTankUnlockedByInfo(TankEtcInfo info)
    {
        if (info != null)
        {
            bool unlocked = false;
            // Only level and league unlocks are recognised; any other unlock type leaves the tank
            // locked.
            switch (info.UnlockType)
            {
                case TankUnlockType.level:
                   
                    // The tank unlocks once the player's level reaches UnlockArg, e.g. UnlockArg
                    // 10 unlocks at level 10 and above.
                    if (ProfileMgr.PrimeProfile.Level >= info.UnlockArg)
                    {
                        unlocked = true;
                    }
                    break;
                case TankUnlockType.league:
                    //获取玩家以往取得的最高榜位

                    int maxLeague = ProfileMgr.TankMedalProfile.GetMaxLeagueEver();

                    // League unlock compares the best league ever reached, so dropping to a lower
                    // league later does not relock the tank.
                    if (maxLeague >= info.UnlockArg)
                    {
                        unlocked = true;
                    }

                    break;
                default:
                    break;
            }
            return unlocked;

        }
        return false;
    }

    /// <summary>
    /// 获得坦克购买获取信息
    /// </summary>
    /// <param name="tankId">坦克ID</param>
    /// <param name="flag">0 不可购买 1 购买 2 提前购买(具有对应图纸)</param>
    /// <param name="cost">购买所需(0 不可购买 1 购买 2 提前购买(具有对应图纸))</param>
    public void GetPurchaseInfo(int tankId, ref int flag, ref Cost cost)
    {
        TankEtcInfo info = this.GetTankEtcInfo(tankId);
        if (info == null)
        {
            flag = 0;
            return;
        }

        // flag starts at 0, and cost stays untouched unless a branch below sets both.
        flag = 0;

        // Push tanks are sold at their normal cost with flag 1, whether or not they are unlocked.
        if (IsPushTank(tankId))
        {
            cost.SetValue(info.Cost.CostType, info.Cost.Value);
            flag = 1;
            return;
        }

        // A locked tank gets flag 2 and the advance cost only when CanAdvanceBuy allows it;
        // otherwise flag stays 0.
        if (!IsTankUnlockedByInfo(info))
        {
            //先提前购买,购买时检查是否有图纸

            if (CanAdvanceBuy(tankId))
            {
                cost.SetValue(info.AdvCost.CostType,info.AdvCost.Value);
                flag = 2;
            }
        }
        else
        {
            //直接购买
            cost.SetValue(info.Cost.CostType, info.Cost.Value);
            flag = 1;
        }
        
    }

    /// <summary>
    /// 是否为推送载具
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public bool IsPushTank(int tankId)
    {
        TankEtcInfo info =  this.GetTankEtcInfo(tankId);
        if (info == null)
        {
            return false;
        }

        return info.AvailableLimt == TankAvailableLimit.push;

    }

    /// <summary>
    /// 判断指定坦克是否可提前购买
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public bool CanAdvanceBuy(int tankId)
    {
        bool result = false;

        TankEtcInfo info = GetTankEtcInfo(tankId);
        // Requires a configured tankId, because info is used without a null check. Only
        // unlock-limited tanks qualify.
        if (info.AvailableLimt != TankAvailableLimit.unlock)
        {
            return result;
        }

        if (info.UnlockType != TankUnlockType.level) //只有等级解锁的坦克可以提前购买
        {
            return result;
        }

        int preTankId = FindPreSameUnlockTypeTank(tankId);
        // A result of 0 or below is not a usable id, and the tank cannot be bought early.
        if (preTankId > 0)
        {
            if (tankId == preTankId) //没有前面的坦克了
            {
                // This also covers a tank missing from the filtered list, since the search returns
                // the input id in that case.
                result = true;
            }
            else //检测是否购买过前面的坦克
            {
                // Otherwise early purchase needs the previous tank in unlock order to be owned.
                result = ProfileMgr.TankProfile.IsOwned(preTankId);
            }
        }
        
        return result;
    }

    /// <summary>
    /// 查找相同解锁类型的前一个坦克(按解锁参数升序排列)
    /// </summary>
    /// <param name="tankId">坦克Id</param>
    /// <returns>找不到返回传入的坦克Id</returns>
    public int FindPreSameUnlockTypeTank(int tankId)
    {
        int result = tankId;
        // tankId must be configured, because its info is read without a null check.
        TankUnlockType unlockType = GetTankEtcInfo(tankId).UnlockType;

        List<TankEtcInfo> sameTypeList = new List<TankEtcInfo>();
        for (int i = 0; i < tankInfoList.Count; i++)
        {
            TankEtcInfo info = tankInfoList[i];
            // Only open, unlock-limited tanks with the same unlock type take part, so a tank that
            // fails these filters finds no index and gets its own id back.
            if (info.IsOpen
                && info.AvailableLimt == TankAvailableLimit.unlock
                && info.UnlockType == unlockType)
            {
                sameTypeList.Add(info);
            }
        }

        // Sorts ascending by UnlockArg. List.Sort is unstable, so tanks with equal UnlockArg have
        // no fixed order. E.g. args 5, 10 and 15 for tanks A, B and C make B the predecessor of C,
        // and A its own.
        sameTypeList.Sort(delegate(TankEtcInfo x, TankEtcInfo y) {
            return x.UnlockArg - y.UnlockArg; //升序 找前面的
        });

        int index = -1;
        for (int i = 0; i < sameTypeList.Count; i++)
        {
            if (sameTypeList[i].Id == tankId)
            {
                index = i;
                break;
            }
        }
        // Index 0 means the first tank and -1 means not found; in both cases result stays tankId.
        if (index > 0)
        {
            result = sameTypeList[index - 1].Id;
        }

        return result;
    }

    #endregion Functions
}
