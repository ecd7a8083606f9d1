/*
 * Singleton that caches the tank list from config and answers garage questions by combining that
 * config with the player's profile data. Construct loads the full list and derives the garage
 * list, which RefreshGarageTankList rebuilds on demand. The selected tank and subassembly are kept
 * here, and changes to them are broadcast through Messenger. Most other methods are thin lookups
 * that route a tank id to its rarity, level or owned blueprints before querying a config table.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankInfoManager : MonoSingleton<TankInfoManager> {
    public bool keepCoatPreview;
    public int curSelectedCoatId = 0;

    /// <summary>
    /// 分享页面标记
    /// </summary>
    public bool enterSharePage;

    public List<TankEtcInfo> allTankEtcList = new List<TankEtcInfo>();
    public List<TankEtcInfo> garageTankList = new List<TankEtcInfo>();
    public bool keepTankSelect = true;
    private int _curSelectedTankId = -1;

    public int CurSelectedTankId {
        get {
            // Keeps the stored id only while it is positive and keepTankSelect is set. Otherwise
            // it falls back to the profile's active tank and stores that directly, so this
            // fallback broadcasts nothing and leaves curSelectedCoatId untouched. For example,
            // with keepTankSelect false and a stored id of 12, the getter returns and stores the
            // active tank instead.
            _curSelectedTankId = _curSelectedTankId > 0 && keepTankSelect ? _curSelectedTankId : ProfileMgr.LocalUserProfile.ActiveTank;
            return _curSelectedTankId;
        }
        set {
            // Only a real change of the stored id reloads that tank's active coat and broadcasts;
            // assigning the same id again does nothing.
            if (_curSelectedTankId != value) {
                _curSelectedTankId = value;
                curSelectedCoatId = ProfileMgr.CoatProfile.GetTankActiveCoat(_curSelectedTankId);
                Messenger<int>.Broadcast("SwitchTankInGarage", _curSelectedTankId);
            }
        }
    }

    private string _curSubassemblyMark = string.Empty;

    public string CurSubassemblyMark {
        get => _curSubassemblyMark;
        set {
            // Broadcasts on every assignment, including one that repeats the current mark.
            _curSubassemblyMark = value;
            Messenger<string>.Broadcast("SwitchSubassemblyInGarage", _curSubassemblyMark);
        }
    }

    void InitData() {
        GetBaseData();
    }

    void GetBaseData() {
        allTankEtcList = CfgDataCollection.GetTankEtcInfoCfgData().GetAllTankInfo();

        RefreshGarageTankList();
    }

    public void RefreshGarageTankList() {
        if (garageTankList.Count > 0)
            garageTankList.Clear();

        // Owned tanks always qualify; a tank that is not owned is listed only if it is open and
        // its availability limit is unlock.
        foreach (var one in allTankEtcList) {
            if (IsOwned(one.Id)) {
                garageTankList.Add(one);
            }
            else {
                if (one.IsOpen && TankAvailableLimit.unlock == one.AvailableLimt) {
                    garageTankList.Add(one);
                }
            }
        }


        // Sorts by Ord from high to low: Ord values 3, 7 and 5 end up as 7, 5, 3.
        garageTankList.Sort(
            delegate (TankEtcInfo x, TankEtcInfo y) {
                return y.Ord - x.Ord;
            });
    }

    protected override void Construct() {
        InitData();
    }
    protected override void Release() {
    }

    // 使用整个战车类型库
    public List<TankEtcInfo> GetOwnTankEtcList() {
        // Builds a new list on each call, checking ownership across the whole config list in its
        // order.
        var count = allTankEtcList.Count;
        var etcList = new List<TankEtcInfo>();
        for (var i = 0; i < count; i++) {
            var tankInfo = allTankEtcList[i];
            if (ProfileMgr.TankProfile.IsOwned(tankInfo.Id)) {
                etcList.Add(tankInfo);
            }
        }

        return etcList;
    }
    public List<TankEtcInfo> GetAllTankEtcList() {
        // Returns the cached list itself, so changes made by a caller alter this manager's data.
        return allTankEtcList;
    }

    public TankEtcInfo GetTankEtcInfo(int tankId) {
        var talent = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        return talent;
    }

    public TankAttrModel GetAttrModel(int tankId) {
        var attr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId);

        var model = new TankAttrModel() {
            Damage = attr.Damage,
            Hp = attr.HP,
            ROF = attr.RateOfFire,
            Speed = attr.MaxSpeed,
            Angular = attr.MaxAngularVelocity
        };
        return model;
    }
    //获取战车升级后属性加成
    public TankAttrModel GetAddAttrModel(int tankId, int level) {
        var cfg = CfgDataCollection.GetTankUpgradeAttrCfgData();
        var rarity = GetTankRarity(tankId);

        // Upgrade bonuses exist only for damage, armor (stored as Hp) and rate of fire; speed and
        // angular velocity get no bonus.
        var model = new TankAttrModel() {
            Damage = cfg.GetAddAttr(rarity, level, TankUpgradeEffect.Damage),
            Hp = cfg.GetAddAttr(rarity, level, TankUpgradeEffect.Armor),
            ROF = cfg.GetAddAttr(rarity, level, TankUpgradeEffect.ROF),
            Speed = 0,
            Angular = 0,
        };
        return model;
    }

    public void RefreshTankShape() {
        // Reads the tank shown in TankGarage rather than CurSelectedTankId, and does nothing if no
        // hierarchy keeper is found under the garage.
        var curTankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
        var turretIdx = ProfileMgr.TurretProfile.GetActiveTurret(curTankId);
        var barrelIdx = ProfileMgr.TurretProfile.GetActiveBarrel(curTankId);
        var armorIdx = ProfileMgr.TurretProfile.GetActiveArmor(curTankId);
        var coatIdx = ProfileMgr.CoatProfile.GetTankActiveCoat(curTankId);
        var tankKeeper = MonoSingleton<TankGarage>.Inst.GetComponentInChildren<BaseTankHierarchyKeeper>();
        if (tankKeeper != null)
            tankKeeper.SetTurretAndBarrelIndexAndArmor(turretIdx, barrelIdx, armorIdx, coatIdx);
    }

    public int GetAllTankCount() {
        return allTankEtcList.Count;
    }

    public bool IsEquiped(int tankId) {
        // With no owned tanks, nothing counts as equipped, even if the profile's active tank
        // matches.
        if (GetOwnTankEtcList().Count == 0)
            return false;

        var activeIndex = ProfileMgr.LocalUserProfile.ActiveTank;
        return activeIndex == tankId;
    }

    public TankType GetTankType(int tankId) {
        return GetTankEtcInfo(tankId).TankType;
    }

    public int GetTankLevel(int tankId) {
        return ProfileMgr.TankLevelProfile.GetTankLevel(tankId);
    }

    public string GetTankName(int tankId) {
        return LocalizeUtils.GetTankName(tankId);
    }

    public int GetNeedBp(int tankId, int level) {
        // A tank at full level reports the maximum blueprint count from config instead of the cost
        // of the next upgrade.
        return ProfileMgr.TankLevelProfile.IsLevelFull(tankId) ? GetMaxBp(tankId, level) : GetBpToUpgrade(tankId, level);
    }

    private int GetBpToUpgrade(int tankId, int level) {
        var rarity = GetTankRarity(tankId);
        var model = CfgDataCollection.GetTankBlueprintCfgData().GetUpgradeBlueprint(rarity, level);
        return model;
    }

    private int GetMaxBp(int tankId, int level) {
        var rarity = GetTankRarity(tankId);
        var model = CfgDataCollection.GetTankBlueprintCfgData().GetMaxBlueprint(rarity, level);
        return Mathf.Clamp(model, 0, model);
    }

    public TankRarity GetTankRarity(int tankId) {
        return CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankId);
    }

    public float GetUpgradeBlueprintProgress(int tankId) {
        if (ProfileMgr.TankLevelProfile.IsLevelFull(tankId)) {
            // Full level reports complete progress without asking the level profile.
            return 1;
        }
        return ProfileMgr.TankLevelProfile.GetUpgradeBlueprintProgress(tankId);
    }

    public bool IsOwned(int tankId) {
        return ProfileMgr.TankProfile.IsOwned(tankId);
    }

    public int GetUpgradeGold(int tankId, int level) {
        var rarity = GetTankRarity(tankId);
        var value = CfgDataCollection.GetTankBlueprintCfgData().GetUpragdeGold(rarity, level);
        return value;
    }

    public bool CanbeUpgrade(int tankId, int level) {
        if (ProfileMgr.TankLevelProfile.IsLevelFull(tankId)) {
            return false;
        }
        // Needs at least as many owned blueprints as GetNeedBp asks for; an equal count is enough.
        var haveBp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
        var needBp = GetNeedBp(tankId, level);
        if (haveBp < needBp) {
            return false;
        }
        return true;
    }

    public bool IsUnlocked(int tankId) {
        return CfgDataCollection.GetTankEtcInfoCfgData().IsTankUnlocked(tankId);
    }

    public int GetRequireSubassemblyLevel(TankModuleType moduleType, int level) {
        var etcInfo = CfgDataCollection.GetTankModuleCfgData().GetRequireSubassemblyLevel(moduleType, level);
        return etcInfo;
    }

    public int GetSubassemblyLevel(int tankId, TankSubassemblyType subassemblyType) {
        return ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel(tankId, subassemblyType);
    }

    public TankModuleType GetTankModuleType(TankType tankType, TankSubassemblyType subassemblyType, int techPos) {
        return CfgDataCollection.GetTankTechnologyCfgData().GetTankModuleTypeAtTechPos(tankType, subassemblyType, techPos);
    }

    public int GetTankModuleLevel(int tankId, TankSubassemblyType subassemblyType, int techPos) {
        return ProfileMgr.TankTechnologyProfile.GetTechnologyLevel(tankId, subassemblyType, techPos);
    }

    public int GetTankModuleMaxLevel(TankType tankType, TankSubassemblyType subassemblyType, int techPos) {
        return CfgDataCollection.GetTankTechnologyCfgData().GetTankModuleMaxLevel(tankType, subassemblyType, techPos);
    }
} 
