/*
 * Starts battles. The common and activity entries first check that the active tank is owned and
 * that the network is reachable. They then store the mode in BattleSetting, fill the scene's
 * PhotonConnect component with matchmaking data and open the versus page. PrepareConnection reads
 * the mode back from BattleSetting, so PrepareBattle has to run before it. The matching range and
 * the AI opponent list sent to Photon are both derived from a match factor computed for the active
 * tank. The tutorial region starts the offline tutorial battle and builds a JSON backup of the
 * player's profile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开始战斗
/// </summary>
public static class BattleEntrance
{
    /// <summary>
    /// 常规模式
    /// </summary>
    public static void EnterCommonMode()
    {
        // The ownership check runs before the network check, so a player without the tank sees the
        // red tip and not the connection dialog.
        if (!CheckTank()) return;
        if (!AppSettings.InternetReachabe)
        {
            DialogPage.Show("ConnectFailed", "NotReachable", "Ok", null);
            return;
        }
        // Arguments are online and not friendly; this must come before PrepareConnection, which
        // reads BattleSetting.GameMode and ActMode.
        BattleSetting.PrepareBattle(GameMode.TeamBattle_3V3, ActMode.None, true, false);
       
        // If no PhotonConnect exists, PrepareConnection returns without setting anything, but the
        // versus page below still opens.
        PrepareConnection();
        PageMgr.ShowPopPage("PopPage_VersusPage");
    }

    /// <summary>
    /// 活动模式
    /// </summary>
    /// <param name="actMode"></param>
    public static void EnterActMode(ActMode actMode)
    {
        if (!CheckTank()) return;
        if (!AppSettings.InternetReachabe)
        {
            DialogPage.Show("ConnectFailed", "NotReachable", "Ok", null);
            return;
        }
        // Melee maps to GameMode.Melee and Bounty to Rob_3v3; any other act mode keeps the 3v3
        // team battle.
        GameMode gameMode = GameMode.TeamBattle_3V3;
        if (actMode == ActMode.Melee) { gameMode = GameMode.Melee; }
        else if (actMode == ActMode.Bounty) { gameMode = GameMode.Rob_3v3; }

        BattleSetting.PrepareBattle(gameMode, actMode, true, false);

        PrepareConnection();
        PageMgr.ShowPopPage("PopPage_VersusPage");
    }

    /// <summary>
    /// 检查坦克数据
    /// </summary>
    /// <returns></returns>
    private static bool CheckTank()
    {
        // Returns false after showing a red "PurchaseTankFirst" tip when the active tank is not
        // owned.
        int tank = ProfileMgr.LocalUserProfile.ActiveTank;
        if (!ProfileMgr.TankProfile.IsOwned(tank))
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PurchaseTankFirst"), Color.red);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 发送连接对战服务器信息
    /// </summary>
    private static void PrepareConnection()
    {
        // FindObjectOfType returns the first active PhotonConnect in the loaded scenes, or null if
        // there is none.
        PhotonConnect photon = UnityEngine.Object.FindObjectOfType<PhotonConnect>();
        if (photon == null) return;

        GameMode gameMode = BattleSetting.GameMode;
        ActMode actMode = BattleSetting.ActMode;
        int tank = ProfileMgr.LocalUserProfile.ActiveTank;
        int playerNum = gameMode.GetPlayerNumber();
        int playerMedal = ProfileMgr.TankMedalProfile.GetMedal();
        float combatPower = TankAttrMgr.Inst.CalcTankCombatPower(tank);
        // The match factor comes from tank, medal, combat power and act mode. It selects a match
        // area, and that area's parameters give the lower and upper multipliers for the accepted
        // range.
        int matchFactor = CfgDataCollection.GetPvpMathcCfgData(true).CalcPlayerMatchFactor(tank, playerMedal, combatPower, actMode);
        int matchArea = CfgDataCollection.GetPvpMathcCfgData(true).GetMatchArea(matchFactor);
        PvpMatchParam para = CfgDataCollection.GetPvpMathcCfgData(true).GetPvpMatchParam(matchArea);
        // Floor and ceiling widen the range outward. For example, factor 333 with lower 0.5 and
        // upper 1.5 gives 166.5 → 166 and 499.5 → 500.
        int MinMatchFac = Mathf.FloorToInt((float)matchFactor * para.lower);
        int MaxMatchFac = Mathf.CeilToInt((float)matchFactor * para.upper);
        // One slot is kept for the local player, so a mode with N players requests N-1 AI entries.
        int aiCnt = playerNum - 1;

        int gameTime = 0;
        int overTime = 0;
        bool trainingCamp = TutorialMgr.Inst.IsInTrainingCamp();
        // Friendly is passed as false, so the limits depend only on game mode and training camp.
        BattleSetting.GetGameTime(gameMode, trainingCamp, false, out gameTime, out overTime);

        photon.GameMode = gameMode;
        photon.ActMode = actMode;
        photon.enabled = true;
        photon.TankId = (byte)tank;
        photon.PlayerNumbers = playerNum;
        photon.TerrainName = BattleSetting.GetRandomTerrain();
        // The match mode is just the integer value of gameMode; actMode does not change it.
        photon.MatchMode = GetBattleMatchMode(gameMode, actMode);
        // In the training camp, the fixed factors below replace the computed ones.
        if (trainingCamp)
        {
            photon.CurMatchFac = -100;
            photon.MinMatchFac = -99;
            photon.MaxMatchFac = -98;
        }
        else
        {
            photon.CurMatchFac = matchFactor;
            // Negative bounds are clamped to zero for Photon, but CollectAiInfo below receives the
            // unclamped values.
            photon.MinMatchFac = MinMatchFac < 0 ? 0 : MinMatchFac;
            photon.MaxMatchFac = MaxMatchFac < 0 ? 0 : MaxMatchFac;
        }
        photon.AIInfo = CollectAiInfo(para, matchFactor, MinMatchFac, MaxMatchFac, aiCnt);
        photon.MaxGameTime = gameTime;
        photon.OvertimeTime = overTime;

        // The fully populated component is passed to the Lua environment's function manager.
        MonoSingleton<XLuaEnvManager>.Inst.FuncMgr.DebugPC(photon);
    }

    /// <summary>
    /// 收集AI数据
    /// </summary>
    /// <param name="matchPara"></param>
    /// <param name="matchFactor"></param>
    /// <param name="MinMatchFac"></param>
    /// <param name="MaxMatchFac"></param>
    /// <param name="aiCnt"></param>
    /// <returns></returns>
    private static string CollectAiInfo(PvpMatchParam matchPara, int matchFactor, int MinMatchFac, int MaxMatchFac, int aiCnt)
    {
        // Training-camp AI comes from the fixed per-stage list. Otherwise, the AI config supplies
        // candidates for the factor range, which are shuffled in place.
        List<AIEtcInfo> result = null;
        if (TutorialMgr.Inst.IsInTrainingCamp())
        {
            result = GetTrainingCampAi(TutorialMgr.Inst.GetTrainingCampStage());
        }
        else
        {
            result = CfgDataCollection.GetAICfgData(true).GetAllMatchInfos(matchFactor, MinMatchFac, MaxMatchFac, aiCnt);
            for (int i = 0; i < result.Count; i++)
            {
                // Unity's integer Random.Range excludes the upper bound, so indexA is always a
                // valid index.
                int indexA = UnityEngine.Random.Range(0, result.Count);
                AIEtcInfo aIEtcInfo2 = result[i];
                result[i] = result[indexA];
                result[indexA] = aIEtcInfo2;
            }
        }
        var list = new List<object>();
        for (int i = 0; i < result.Count; i++)
        {
            // At most aiCnt entries are emitted; with 3 candidates and aiCnt 5 the array has 3
            // objects, and with aiCnt 0 it is empty.
            if (aiCnt <= 0) break;
            var json = result[i];
            var x0 = json.AiID;
            // The coat and avatar are generated from the match parameters, and the final
            // attributes depend on the AI id and that coat.
            var x8 = TankAttrMgr.Inst.GenerateAiCoat(matchPara, json.TankId);
            var x9 = TankAttrMgr.Inst.GenerateAiAvatar(matchPara);

            var a = TankAttrMgr.Inst.CalcAiTankFinalAttr(x0, x8);
            // X keys hold identity and loadout, and A keys hold computed attributes; each
            // dictionary becomes one JSON object in the serialized array.
            var dict = new Dictionary<string, object>
            {
                { "X0", x0 },
                { "X1", json.TankId},
                { "X2", json.TankLevel },
                { "X3", json.Medal},
                { "X4", json.TurretId },
                { "X5", json.BarrelId },
                { "X7", json.ArmorId },
                { "X8", x8 },
                { "X9", x9 },
                { "X6", json.CombatPower },

                { "A0", a.HP },
                { "A1", a.Damage },
                { "A2", a.MaxSpeed },
                { "A3", a.RateOfFire },
                { "A5", a.CRI },
                { "A6", a.PierceAbility },
                { "A4", a.SightRange },
                { "A7", a.HiddenDegree },
                { "A8", a.DmgReduce },
                { "A9", a.LowArmorDR },
                { "A10", a.LowArmorDMG },
            };
            list.Add(dict);
            aiCnt--;
        }
        return MiniJSON.Json.Serialize(list);
    }

    /// <summary>
    /// 获取匹配模式
    /// </summary>
    /// <param name="gameMode"></param>
    /// <param name="actMode"></param>
    /// <returns></returns>
    private static int GetBattleMatchMode(GameMode gameMode, ActMode actMode) { return (int)gameMode; }

    /// <summary>
    /// 根据随机阶段获取运行关卡的AIID
    /// </summary>
    /// <param name="trainingCampStage"></param>
    /// <returns></returns>
    private static List<AIEtcInfo> GetTrainingCampAi(int trainingCampStage)
    {
        int[] ids = null;
        // Stage 1 and stage 2 have their own lists; any other stage value, including 0, uses the
        // third list.
        if (trainingCampStage == 1)
        {
            ids = new[] { 90111, 90101, 90112, 90102, 90113 };
        }
        else if (trainingCampStage == 2)
        {
            ids = new[] { 90211, 90201, 90212, 90202, 90213 };
        }
        else
        {
            ids = new[] { 90311, 90301, 90312, 90302, 90313 };
        }
        var list = new List<AIEtcInfo>();
        for (int i = 0; i < ids.Length; i++)
        {
            // The ids are looked up in order, so the returned list keeps the order of the array.
            var info = CfgDataCollection.GetAICfgData(true).GetAIEtcInfo(ids[i]);
            list.Add(info);
        }
        return list;
    }

    #region 教学

    //  <summary>
    //  新玩家教学
    //  </summary>
    public static void EnterTutorialBattlefield()
    {
        // This path skips the tank and network checks and marks the battle offline.
        BattleSetting.PrepareBattle(GameMode.TeamBattle_3V3, ActMode.None, false, false);
        TutorialMgr.Inst.StartBattleTutorial();
    }
    /// <summary>
    /// 备份玩家数据
    /// </summary>
    public static string CollectPlayerBackupInfo()
    {
        // The Weapon list is for the active tank's type only.
        int tank = ProfileMgr.LocalUserProfile.ActiveTank;
        TankType tankType = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankType(tank);
        string json = string.Empty;
        // OwnedTank and Weapon are serialized first, so they appear as JSON strings inside the
        // outer object, while TankAttr becomes a nested object.
        json = MiniJSON.Json.Serialize(new Dictionary<string, object>
        {
            ["id"] = ProfileMgr.PrimeProfile.id,
            ["Gold"] = ProfileMgr.PlayerWallet.Gold,
            ["Diamond"] = ProfileMgr.PlayerWallet.Diamond,
            ["Exp"] = ProfileMgr.PrimeProfile.Exp,
            ["Medal"] = ProfileMgr.TankMedalProfile.GetMedal(),
            ["OwnedTank"] = MiniJSON.Json.Serialize(ProfileMgr.TankProfile.GetOwnedTanks()),
            ["Weapon"] = MiniJSON.Json.Serialize(ProfileMgr.WeaponProfile.GetOwnedWeapon(tankType)),
            ["TankAttr"] = CalcTankCoreAttr(),
            ["Reputation"] = ProfileMgr.ReputationProfile.RestoreProfile(),
            ["TankStamina"] = ProfileMgr.TankStaminaProfile.RestoreProfile()
        });
        return json;
    }

    /// <summary>
    /// 计算坦克核心属性
    /// </summary>
    /// <returns></returns>
    private static Dictionary<string, float> CalcTankCoreAttr()
    {
        // Attributes are computed for the active tank with its active turret, barrel, armor and
        // coat; the level is stored as a float under "_LV".
        var dict = new Dictionary<string, float>();
        var tank = ProfileMgr.LocalUserProfile.ActiveTank;
        var turret = ProfileMgr.TurretProfile.GetActiveTurret(tank);
        var barrel = ProfileMgr.TurretProfile.GetActiveBarrel(tank);
        var armor = ProfileMgr.TurretProfile.GetActiveArmor(tank);
        var coat = ProfileMgr.CoatProfile.GetTankActiveCoat(tank);
        var a = TankAttrMgr.Inst.CalcTankFinalAttr(tank, barrel, turret, armor, coat);
        dict["Damage"] = a.Damage;
        dict["HP"] = a.HP;
        dict["RateOfFire"] = a.RateOfFire;
        dict["MaxSpeed"] = a.MaxSpeed;
        dict["SightRange"] = a.SightRange;
        dict["HiddenDegree"] = a.HiddenDegree;
        dict["LowArmorDMG"] = a.LowArmorDMG;
        dict["LowArmorDR"] = a.LowArmorDR;
        dict["LowArmorROF"] = a.LowArmorROF;
        dict["LowArmorSPD"] = a.LowArmorSPD;
        dict["CRI"] = a.CRI;
        dict["DmgReduce"] = a.DmgReduce;
        dict["PierceAbility"] = a.PierceAbility;
        dict["_LV"] = ProfileMgr.TankLevelProfile.GetTankLevel(tank);
        return dict;
    }

    /// <summary>
    /// 获取Photon配置数据表版本号
    /// </summary>
    /// <returns></returns>
    public static string GetPhotonCfgDataVersion()
    {
        // The version string is fixed at "1.0.0".
        string ver = string.Empty;
        ver = "1.0.0";
        return ver;
    }
    #endregion
}
