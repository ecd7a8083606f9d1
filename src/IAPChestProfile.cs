/*
 * Turns a JSON array of chest records into an internal list, then builds display-ready IAPChest
 * objects from that list. LoadProfile must run first, because GetChestAmount and GetAllChest read
 * only the records kept from the last load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

public class IAPChestProfile : IIAPChestProfile
{
    /// <summary>
    /// Holds only the records whose boxId was above zero; each load empties and refills it.
    /// </summary>
    private readonly List<IAPChestRecordItem> chestList;
    
    /// <summary>
    ///     构造函数
    /// </summary>
    public IAPChestProfile()
    {
        chestList = new List<IAPChestRecordItem>();
    }
    
    /// <summary>
    ///     加载宝箱data数据
    /// </summary>
    /// <param name="content"></param>
    public void LoadProfile(string content)
    {
        // Clearing first means a second load replaces the records instead of adding to them, and
        // content that does not parse as a list leaves the list empty.
        chestList.Clear();
        //反序列化list
        var jsonList = Json.Deserialize(content) as List<object>;
        if (jsonList != null)
            foreach (var v in jsonList)
            {
                var strDict = v as Dictionary<string, object>;
                var chestRecord = new IAPChestRecordItem();
                chestRecord.boxId = DataUtil.TryGetInt(strDict, "box", 0);
                chestRecord.leagueLevel = DataUtil.TryGetInt(strDict, "box", -1);
                // A missing or zero "box" value gives boxId 0, so that record is dropped.
                if (chestRecord.boxId > 0) chestList.Add(chestRecord);
            }
    }

    /// <summary>
    ///     宝箱数量
    /// </summary>
    /// <returns></returns>
    public int GetChestAmount()
    {
        return chestList.Count();
    }

    /// <summary>
    ///     获得所有宝箱
    /// </summary>
    /// <returns></returns>
    public List<IAPChest> GetAllChest()
    {
        var iapChestList = new List<IAPChest>();
        foreach (var iapChest in chestList)
        {
            var chest = new IAPChest();
            var boxId = iapChest.boxId;
            chest.ChestId = boxId;
            chest.Icon = UIDataUtils.GetBattleChestSpriteName(boxId);
            chest.Name = LocalizeUtils.GetBattleChestName(boxId);
            chest.Num = 1;
            // Rank comes from the player's current medal count run through the league table, not
            // from the record, so every chest returned gets the same RankLevel.
            chest.RankLevel = CfgDataCollection.GetLeagueCfgData(true).GetLevel(ProfileMgr.TankMedalProfile.GetMedal());
            iapChestList.Add(chest);
        }

        return iapChestList;
    }
}
