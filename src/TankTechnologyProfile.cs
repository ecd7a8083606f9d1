/*
 * Keeps each tank's technology levels in memory, fills them from a JSON save string, and raises
 * them one step at a time within configured limits. LoadProfile replaces all stored levels.
 * GetTechnologyLevel reads a level, treating missing entries as 0. UpgradeTechnology checks the
 * level caps and the required subassembly level, writes the new level through SetLevel, then sends
 * a request to Server. IsTechFullLevel checks every tech position of a subassembly against its
 * cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TankTechnologyProfile : ITankTechnologyProfile
{
    // 坦克组件升级等级数据（tankId， 组件类型），<组件模块科技点，等级>
    private Dictionary<int, Dictionary<int, int>> dataDic;

    public TankTechnologyProfile()
    {
        dataDic = new Dictionary<int, Dictionary<int, int>>();
    }

    public void LoadProfile(string content)
    {
        // Clearing first means a null parse result leaves the profile empty, and an exception
        // keeps only the tanks stored before it.
        dataDic.Clear();
        try
        {
            // Expects a JSON object mapping tank id strings to objects that map key strings to
            // numeric levels.
            Dictionary<string, object> rawData = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (rawData != null)
            {
                foreach (var item in rawData)
                {
                    Dictionary<int, int> subassemblyDatas = new Dictionary<int, int>();
                    Dictionary<string, object> subassemblys = item.Value as Dictionary<string, object>;

                    foreach (KeyValuePair<string, object> moduleData in subassemblys)
                    {
                        // Keys must parse as integers; otherwise int.Parse throws and loading
                        // stops at the catch below.
                        int key = int.Parse(moduleData.Key);
                        int value = Convert.ToInt32(moduleData.Value);
                        subassemblyDatas[key] = value;
                    }
                    int tankId = int.Parse(item.Key);
                    dataDic[tankId] = subassemblyDatas;
                }
            }
        }
        catch (Exception e)
        {
            // Only the stack trace is logged, not the exception message.
            Debugger.LogErrorFormat("解析坦克科技存档错误 => {0}", e.StackTrace);
        }
    }

    public int GetTechnologyLevel(int tankId, TankSubassemblyType tankSubassemblyType, int techPos)
    {
        Dictionary<int, int> subassemblyData = null;
        if (dataDic.TryGetValue(tankId, out subassemblyData))
        {
            int technologyLevel = 0;
            // The inner key is the enum's integer value plus the position, the same sum SetLevel
            // writes. For example, an enum value of 100 with techPos 3 gives key 103.
            int key = (int)tankSubassemblyType + techPos;
            if (subassemblyData.TryGetValue(key, out technologyLevel))
            {
                return technologyLevel;
            }
        }
        // Reached for an unknown tank or an unset key, so callers cannot tell these cases from a
        // real level 0.
        return 0;
    }

    /// <summary>
    /// 升级科技，并保存数据
    /// </summary>
    /// <param name="tankId"></param>
    /// <param name="tankSubassemblyType"></param>
    /// <param name="techPos"></param>
    public bool UpgradeTechnology(int tankId, TankSubassemblyType tankSubassemblyType, int techPos)
    {
        ITankEtcInfoCfgData tankCfgData = CfgDataCollection.GetTankEtcInfoCfgData(true);
        TankEtcInfo tankEtcInfo = tankCfgData.GetTankEtcInfo(tankId);
        // A tank with no config entry cannot be upgraded, and nothing is changed.
        if (tankEtcInfo == null)
        {
            return false;
        }

        TankType tankType = tankEtcInfo.TankType;
        int currentLevel = GetTechnologyLevel(tankId, tankSubassemblyType, techPos);

        //先检查是否达到科技点的上限，如果达到了最高等级，则不再升级
        int maxLevel = CfgDataCollection.GetTankTechnologyCfgData(true).GetTankModuleMaxLevel(tankType, tankSubassemblyType, techPos);
        if (currentLevel >= maxLevel)
        {
            //已经达到最高等级
            return false;
        }

        TankModuleType moduleType = CfgDataCollection.GetTankTechnologyCfgData(true).GetTankModuleTypeAtTechPos(tankType, tankSubassemblyType, techPos);
        ITankModuleCfgData cfgData = CfgDataCollection.GetTankModuleCfgData(true);
        // Besides the position's cap in the technology config, the module type has its own max
        // level, and either one blocks the upgrade.
        int max = cfgData.GetMaxLevel(moduleType);
        if (currentLevel >= max)
        {
            return false;
        }

        //准备升级的科技点
        int targetLevel = currentLevel + 1;

        // The requirement is looked up for the next level, not the current one.
        int requireSubassemblyLevel = cfgData.GetRequireSubassemblyLevel(moduleType, targetLevel);
        int actualSubassemblyLevel = ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel(tankId, tankSubassemblyType);
        if (actualSubassemblyLevel < requireSubassemblyLevel)
        {
            return false;
        }
        // The local level is set before the server request, and the method returns true regardless
        // of what HandRequest does.
        SetLevel(tankId, tankSubassemblyType, techPos, targetLevel);

        //升级坦克科技，告诉服务器
        MonoSingleton<Server>.Inst.HandRequest("UpgradeTechnology", tankId, (int)tankSubassemblyType, techPos);
        return true;
    }

    public bool IsTechFullLevel(int tankId, TankSubassemblyType tankSubassemblyType)
    {
        ITankEtcInfoCfgData tankCfgData = CfgDataCollection.GetTankEtcInfoCfgData(true);
        TankEtcInfo tankEtcInfo = tankCfgData.GetTankEtcInfo(tankId);
        if (tankEtcInfo == null)
        {
            return false;
        }

        bool result = true;
        //先检查是否达到科技点的上限，如果达到了最高等级，则不再升级
        TankType tankType = tankEtcInfo.TankType;
        
        // Positions are numbered from 1 up to this value inclusive; if it is below 1, the loop is
        // skipped and the result is true.
        int bigestTechPos = CfgDataCollection.GetTankTechnologyCfgData(true).GetBigestTechPos(tankType, tankSubassemblyType);
        
        for (int i = 1; i <= bigestTechPos; i++)
        {
            int maxLevel = CfgDataCollection.GetTankTechnologyCfgData(true).GetTankModuleMaxLevel(tankType, tankSubassemblyType, i);
            int currentLevel = GetTechnologyLevel(tankId, tankSubassemblyType, i);
            if (currentLevel < maxLevel)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    private void SetLevel(int tankId, TankSubassemblyType tankSubassemblyType, int techPos, int level)
    {
        Dictionary<int, int> subassemblyData = null;
        if (!dataDic.TryGetValue(tankId, out subassemblyData))
        {
            subassemblyData = new Dictionary<int, int>();
            // The tank's inner dictionary is created on the first level set for a tank that has no
            // loaded data.
            dataDic[tankId] = subassemblyData;
        }

        int key = (int)tankSubassemblyType + techPos;
        subassemblyData[key] = level;
    }
}
