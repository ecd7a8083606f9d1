/*
 * Keeps each tank's subassembly levels in a nested map from tank id to subassembly type to level,
 * and a missing entry reads as level 0. LoadProfile rebuilds the map from JSON. UpgradeSubassembly
 * raises one level locally through SetLevel and then sends a server request.
 * IsAllSubassemblyFullLevel checks these levels against config maxima and also asks the technology
 * profile.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 坦克组件配置存档
/// </summary>
public class TankSubassemblyProfile : ITankSubassemblyProfile
{
    /// <summary>
    /// 坦克组件等级信息 
    /// key  => 坦克id
    /// value  => 坦克组件等级信息
    ///          key =>坦克组件类型  value => 坦克组件等级
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> dataDic;

    public TankSubassemblyProfile()
    {
        dataDic = new Dictionary<int, Dictionary<int, int>>();
    }
    
    public void LoadProfile(string content)
    {
        // Clearing first drops any earlier load. If parsing throws, the error is logged and the
        // tanks parsed before the failure stay.
        dataDic.Clear();

        try
        {
            var dic = Json.Deserialize(content) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (var pair in dic)
                {
                    var tankSubInfo = new Dictionary<int, int>();
                    // A tank whose value is not a JSON object gives null here, which throws in the
                    // loop below and ends the whole load through the catch.
                    var data = pair.Value as Dictionary<string, object>;
                    foreach (var pair2 in data)
                    {
                        int subType = int.Parse(pair2.Key);
                        int subLevel = Convert.ToInt32(pair2.Value);

                        tankSubInfo[subType] = subLevel;
                    }

                    int tankId = int.Parse(pair.Key);
                    // A tank's inner map is stored only after all of its entries parse, so one bad
                    // entry leaves that whole tank out.
                    dataDic[tankId] = tankSubInfo;
                }
            }
        }
        catch (Exception e)
        {
            Debugger.LogErrorFormat("解析坦克组件存档错误 => {0}", e.StackTrace);
        }
    }

    public int GetSubassemblyLevel(int tankId, TankSubassemblyType tankSubassemblyType)
    {
        Dictionary<int, int> levelDic = null;
        if (dataDic.TryGetValue(tankId, out levelDic))
        {
            int level = 0;
            int key = (int) tankSubassemblyType;
            if (levelDic.TryGetValue(key, out level))
            {
                return level;
            }
        }

        // An unknown tank or subassembly type reads as level 0.
        return 0;
    }

    public bool UpgradeSubassembly(int tankeId, TankSubassemblyType tankSubassemblyType)
    {
        int level = GetSubassemblyLevel(tankeId, tankSubassemblyType);
        int maxLevel = CfgDataCollection.GetTankSubassemblyCfgData(true).GetMaxLevel(tankSubassemblyType);
        if (level >= maxLevel)
        {
            return false;
        }

        // The local level is raised before the request is sent, so GetSubassemblyLevel returns the
        // new level right away.
        SetLevel(tankeId, tankSubassemblyType, level + 1);
        MonoSingleton<Server>.Inst.HandRequest("UpgradeSubassembly", new object[] { tankeId, (int)tankSubassemblyType });
        return true;
    }

    public bool IsAllSubassemblyFullLevel(int tankId)
    {
        //读取配置
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
        // A tank without config is never reported as full.
        if (tankInfo == null)
        {
            return false;
        }

        bool bRet = true;
        // Only these five types are checked. For each one, the level must reach its config maximum
        // and the technology profile must also report it full. The loop stops at the first
        // failure.
        TankSubassemblyType[] subTypes = new TankSubassemblyType[] { TankSubassemblyType.CarBody, TankSubassemblyType.Engine, TankSubassemblyType.Track,
                                    TankSubassemblyType.Turret, TankSubassemblyType.Weapon };
        foreach (var subType in subTypes)
        {
            int cLevel = GetSubassemblyLevel(tankId, subType);
            int maxLevel = CfgDataCollection.GetTankSubassemblyCfgData(true).GetMaxLevel(subType);
            if (cLevel < maxLevel)
            {
                bRet = false;
                break;
            }

            //是否科技点都满级
            bRet = ProfileMgr.TankTechnologyProfile.IsTechFullLevel(tankId, subType);
            if (!bRet)
            {
                break;
            }
        }

        return bRet;
    }

    private void SetLevel(int tankId, TankSubassemblyType tankSubassemblyType, int level)
    {
        Dictionary<int, int> levelDic = null;
        // The inner map is created the first time a tank gets a level.
        if (!dataDic.TryGetValue(tankId, out levelDic))
        {
            levelDic = new Dictionary<int, int>();
            dataDic[tankId] = levelDic;
        }

        int key = (int)tankSubassemblyType;
        levelDic[key] = level;
    }
}
