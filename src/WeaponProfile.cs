/*
 * Keeps the local player's weapon stock for each tank type, along with the equipped weapon for
 * each type. LoadProfile fills the stock from a JSON object that maps tank type names to weapon
 * ids and amounts, and restores each type's equipped id from player prefs. SetActiveWeapon writes
 * that id back and broadcasts SwitchEquip. Calls made without a tank type resolve it from the
 * active tank through config. Weapon id 0 is always accepted as equipped and is never consumed;
 * using up the equipped weapon switches to it, and a purchase raises the local count before the
 * server request is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class WeaponProfile : IWeaponProfile
{
    /// <summary>
    /// Maps each tank type to its weapon ids and owned counts; a stored count may be negative, but
    /// reads clamp it to 0.
    /// </summary>
    Dictionary<TankType, Dictionary<int, int>> weaponDic = new Dictionary<TankType, Dictionary<int, int>>();
    /// <summary>
    /// Equipped weapon id for each tank type; LoadProfile does not clear it, so types missing from
    /// new data keep their old choice.
    /// </summary>
    Dictionary<TankType, int> curWeaponIdDic = new Dictionary<TankType, int>();

    int defaultWeaponId = 0;

    public void LoadProfile(string content)
    {
        try
        {
            // Only the stock is cleared; a parse failure partway through keeps the types read so
            // far, and the error is logged.
            weaponDic.Clear();
            var data = Json.Deserialize(content) as Dictionary<string, object>;
            if (data != null)
            {
                foreach (var itemRow in data)
                {
                    // Enum.Parse throws on an unknown type name, which ends the whole load in the
                    // catch block.
                    TankType tankType = (TankType)Enum.Parse(typeof(TankType), itemRow.Key);
                    var itemDict = itemRow.Value as Dictionary<string, object>;

                    Dictionary<int, int> amountDic = new Dictionary<int, int>();

                    foreach (var pair in itemDict)
                    {
                        // Keys must be decimal integer strings, or int.Parse throws.
                        int weaponId = int.Parse(pair.Key);
                        int amount = Convert.ToInt32(pair.Value);

                        amountDic[weaponId] = amount;
                    }

                    weaponDic[tankType] = amountDic;

                    // The equipped id comes from the prefs key ActiveWeapon plus the type name,
                    // defaults to 0, and is not checked against the stock here.
                    curWeaponIdDic[tankType] = ProfileMgr.LocalUserProfile.Prefs.GetInt("ActiveWeapon" + tankType.ToString(), 0);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("武器存档解析错误");
            Debug.LogError(ex.StackTrace);
        }
    }

    public int GetWeaponAmount(TankType tankType, int id)
    {
        int amount = 0;

        if (weaponDic.ContainsKey(tankType))
        {
            var dic = weaponDic[tankType];
            dic.TryGetValue(id, out amount);
        }

        // A missing type or id gives 0, and a negative stored count also reads as 0.
        if (amount < 0)
            amount = 0;
        
        return amount;
    }

    public int GetWeaponAmount(int weaponId)
    {
        var activeTankType = GetActiveTankType();
        return GetWeaponAmount(activeTankType, weaponId);
    }

    public int GetActiveWeapon()
    {
        TankType tankType = GetActiveTankType();

        return GetActiveWeapon(tankType);
    }

    public int GetActiveWeapon(TankType tankType)
    {
        if (curWeaponIdDic.ContainsKey(tankType))
            return curWeaponIdDic[tankType];
        return defaultWeaponId;
    }

    public bool SetActiveWeapon(int id)
    {
        var tankType = GetActiveTankType();
        return SetActiveWeapon(tankType, id);
    }

    public bool SetActiveWeapon(TankType tankType, int id)
    {
        // An id with no stock falls back to 0; for example, requesting weapon 5 with a count of 0
        // equips 0 and returns false.
        var weaponId = VarifyWeapon(tankType, id) ? id : defaultWeaponId;

        curWeaponIdDic[tankType] = weaponId;
        ProfileMgr.LocalUserProfile.Prefs.SetInt("ActiveWeapon" + tankType.ToString(), weaponId);

        Messenger.Broadcast("SwitchEquip");

        return weaponId == id;
    }

    public bool IsEquiped(TankType tankType, int id)
    {
        // An unknown tank type gets a default entry added as a side effect of this check.
        if (!curWeaponIdDic.ContainsKey(tankType))
        {
            curWeaponIdDic.Add(tankType, defaultWeaponId);
        }
        return curWeaponIdDic[tankType] == id;
    }

    public void DecreaseActiveWeaponAmount()
    {
        int tankId = ProfileMgr.LocalUserProfile.ActiveTank;
        var tankEtcCfg = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        TankType tankType = tankEtcCfg.TankType;
        // Both the active weapon and the tank type come from the active tank, so they match.
        int activeWeaponId = GetActiveWeapon();
        if (activeWeaponId == 0)
            return;

        int amount = GetWeaponAmount(tankEtcCfg.TankType, activeWeaponId);
        // For example, a count of 1 becomes 0 and is stored; a count of 0 or below unequips to 0
        // and broadcasts AutoSwitchWeapon.
        amount -= 1;

        // The store is skipped if this tank type has no entry; it is not created here.
        if (weaponDic.ContainsKey(tankType))
            weaponDic[tankType][activeWeaponId] = amount < 0 ? 0 : amount;

        if (amount <= 0)
        {
            SetActiveWeapon(tankType, 0);
            Messenger.Broadcast("AutoSwitchWeapon");
        }
    }

    public void PurchaseWeapon(TankType tankType, int id)
    {
        //暂时客户端修改
        var item = CfgDataCollection.GetWeaponCfgData().GetWeaponDataItem(tankType, id);
        if (item == null)
            return;
        
        int amount = GetWeaponAmount(tankType, id);
        // The configured pack size is added to the clamped count, so 3 owned plus an Amount of 5
        // gives 8.
        int newAmount = amount + item.Amount;

        if (weaponDic.ContainsKey(tankType))
        {
            var dic = weaponDic[tankType];

            if(dic.ContainsKey(id))
            {    
                dic[id] = newAmount;
            }
            else
            {
                dic.Add(id, newAmount);
            }
        }
        else
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            dic.Add(id, newAmount);
            weaponDic.Add(tankType, dic);
        }

        //发送服务器消息
        MonoSingleton<Server>.Inst.HandRequest("PurchaseWeapon", tankType, id);
    }

    /// <summary>
    /// Returns the stored dictionary itself, so a caller's changes alter the stock; an unknown type
    /// gets a new empty dictionary that is not stored.
    /// </summary>
    public Dictionary<int, int> GetOwnedWeapon(TankType tankType)
    {
        Dictionary<int, int> dic;
        weaponDic.TryGetValue(tankType, out dic);

        if (dic == null)
            dic = new Dictionary<int, int>();
        
        return dic;
    }

    //武器校验
    private bool VarifyWeapon(TankType tankType, int id)
    {
        if (id == 0 || GetWeaponAmount(tankType, id) > 0)
            return true;

        return false;
    }
    
    private TankType GetActiveTankType()
    {
        int tankId = ProfileMgr.LocalUserProfile.ActiveTank;
        var tankEtcCfg = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        return tankEtcCfg.TankType;
    }
}
