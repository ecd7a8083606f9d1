/*
 * Computes tank attribute sets and a combat power score from configuration tables and the player's
 * profile, and picks random coats and avatars for AI opponents. Basic attributes are layered from
 * three sources in order: defaults, then tank-specific values, then the active barrel, with each
 * later layer overwriting keys. Final attributes start from that basic set and add upgrade,
 * subassembly, technology module, turret, armor and optional coat effects in turn. Each effect
 * either adds its value directly, for types in ValueAddAttrList, or adds the basic value times the
 * effect, so percentage bonuses sum against the unchanged basic set instead of compounding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TankAttrMgr
{
    /// <summary>
    /// The five parts whose subassembly levels and technology slots are read; both the subassembly
    /// pass and the module pass walk this array in this order.
    /// </summary>
    private TankSubassemblyType[] tankSubassemblyTypeArr;
    /// <summary>
    /// Upgrade effects absent from this map are skipped, so only Armor, Damage and ROF upgrades
    /// change attributes.
    /// </summary>
    private Dictionary<TankUpgradeEffect, TankAttrType> TankUpgradeEffect2TankAttrTypeMap;
    /// <summary>
    /// Same role for subassembly effects; AddTankSubassemblyEffectAttr ignores any key not listed
    /// here.
    /// </summary>
    private Dictionary<TankSubassemblyEffect, TankAttrType> TankSubassemblyEffect2TankAttrTypeMap;
    /// <summary>
    /// Attribute types whose effects are added as flat amounts; every other type is scaled by its
    /// basic value.
    /// </summary>
    private List<TankAttrType> ValueAddAttrList;

    /// <summary>
    /// Technology positions queried for each part, giving 5 × 3 = 15 technology level lookups per
    /// final calculation.
    /// </summary>
    private int[] techFixedPosArr;

    /// <summary>
    /// Built lazily on first Inst access; the constructor is private, so this field holds the only
    /// instance.
    /// </summary>
    private static TankAttrMgr _inst = null;

    private TankAttrMgr()
    {
        tankSubassemblyTypeArr = new TankSubassemblyType[] {
            TankSubassemblyType.Weapon,
            TankSubassemblyType.Turret,
            TankSubassemblyType.CarBody,
            TankSubassemblyType.Engine,
            TankSubassemblyType.Track,
        };
        TankUpgradeEffect2TankAttrTypeMap = new Dictionary<TankUpgradeEffect, TankAttrType>()
        {
            { TankUpgradeEffect.Armor, TankAttrType.HP },
            { TankUpgradeEffect.Damage, TankAttrType.Damage },
            { TankUpgradeEffect.ROF, TankAttrType.RateOfFire },
        };
        TankSubassemblyEffect2TankAttrTypeMap = new Dictionary<TankSubassemblyEffect, TankAttrType>()
        {
            { TankSubassemblyEffect.Armor,  TankAttrType.HP },
            { TankSubassemblyEffect.ArtilleryDamage,  TankAttrType.Damage },
            { TankSubassemblyEffect.ROF,  TankAttrType.RateOfFire },
            { TankSubassemblyEffect.SpeedAddRatio,  TankAttrType.MaxSpeed },
            { TankSubassemblyEffect.TankRotateSpeed,  TankAttrType.MaxAngularVelocity },
            { TankSubassemblyEffect.TurretRotateSpeed,  TankAttrType.TurretRotateSpeed },
        };
        ValueAddAttrList = new List<TankAttrType>()
        {
            TankAttrType.DmgReduce, TankAttrType.PierceAbility,
            TankAttrType.CRI, TankAttrType.HiddenDegree,
            TankAttrType.PropColdSPD, TankAttrType.LowArmorROF,
            TankAttrType.LowArmorDR,TankAttrType.LowArmorDMG,
            TankAttrType.LowArmorSPD,TankAttrType.NearTarRotSPD,
            TankAttrType.MutiTarSPD,TankAttrType.NearTarTurretSPD
        };
        techFixedPosArr = new int[]
        {
            1, 2, 3,
        };
    }

    public static TankAttrMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new TankAttrMgr();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Defaults overwritten by the tank's own table, with no barrel and no bonuses;
    /// CalcTankBasicAttr also layers the barrel on top.
    /// </summary>
    public TankAttr CalcTankPrimitiveAttr(int tankId)
    {
        TankAttr tankAttr = new TankAttr();

        var attrDic = new Dictionary<TankAttrType, float>();

        var defaultAttr = CfgDataCollection.GetBasicAttrCfgData().GetDefaultAttr();
        foreach (var kv in defaultAttr)
        {
            attrDic[kv.Key] = kv.Value;
        }

        var tankAttrDic = CfgDataCollection.GetTankAttrCfgData().GetTankAttrDic(tankId);
        foreach (var kv in tankAttrDic)
        {
            attrDic[kv.Key] = kv.Value;
        }

        tankAttr.CoverValueFrom(attrDic);

        return tankAttr;
    }

    public bool IsValueAddAttrType(TankAttrType attrType)
    {
        return ValueAddAttrList.Contains(attrType);
    }

    public TankAttr CalcTankBasicAttr(int tankId, int activeBarrelId = -1)
    {
        TankAttr tankAttr = new TankAttr();

        // A negative id, including the default -1, is replaced by the barrel recorded in the
        // player's profile.
        if (activeBarrelId < 0)
        {
            activeBarrelId = ProfileMgr.TurretProfile.GetActiveBarrel(tankId);
        }
        var compDic = CalcTankBasicAttrDic(tankId, activeBarrelId);

        tankAttr.CoverValueFrom(compDic);

        return tankAttr;
    }

    /// <summary>
    /// Each negative id is resolved from the profile before use. coatId defaults to -100 and only
    /// values above zero apply a coat, so a caller must pass the coat explicitly.
    /// </summary>
    public TankAttr CalcTankFinalAttr(int tankId, int activeBarrelId = -1, int activeTurret = -1, int activeArmor = -1, int coatId = -100)
    {
        TankAttr tankAttr = new TankAttr();

        activeBarrelId = activeBarrelId < 0 ? ProfileMgr.TurretProfile.GetActiveBarrel(tankId) : activeBarrelId;
        var basicAttrDic = CalcTankBasicAttrDic(tankId, activeBarrelId);
        var finalAttrDic = new Dictionary<TankAttrType, float>();
        // A copy, so that effects accumulate here while basicAttrDic stays fixed as the base for
        // every percentage effect.
        foreach (var kv in basicAttrDic)
        {
            finalAttrDic[kv.Key] = kv.Value;
        }

        var tankType = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        var tankLevel = ProfileMgr.TankLevelProfile.GetTankLevel(tankId);
        AddTankUpgradeEffectAttr(finalAttrDic, basicAttrDic, tankType.TankRarity, tankLevel);

        AddTankSubassemblyEffectAttr(finalAttrDic, basicAttrDic, tankId);

        AddTankModuleEffectAttr(finalAttrDic, basicAttrDic, tankId, tankType.TankType);

        activeTurret = activeTurret < 0 ? ProfileMgr.TurretProfile.GetActiveTurret(tankId) : activeTurret;
        AddTurretEffectAttr(finalAttrDic, basicAttrDic, tankId, activeTurret);

        activeArmor = activeArmor < 0 ? ProfileMgr.TurretProfile.GetActiveArmor(tankId) : activeArmor;
        AddArmorEffectAttr(finalAttrDic, basicAttrDic, tankId, activeArmor);

        if (coatId > 0)
        {
            AddCoatEffectAttr(finalAttrDic, basicAttrDic, coatId);
        }

        tankAttr.CoverValueFrom(finalAttrDic);

        return tankAttr;
    }

    /// <summary>
    /// Later layers overwrite earlier keys: a barrel value beats the tank value, which beats the
    /// default, and keys found only in the defaults survive.
    /// </summary>
    private Dictionary<TankAttrType, float> CalcTankBasicAttrDic(int tankId, int activeBarrelId)
    {
        Dictionary<TankAttrType, float> compDic = new Dictionary<TankAttrType, float>();

        var defaultAttr = CfgDataCollection.GetBasicAttrCfgData().GetDefaultAttr();
        foreach (var kv in defaultAttr)
        {
            compDic[kv.Key] = kv.Value;
        }

        var tankAttrDic = CfgDataCollection.GetTankAttrCfgData().GetTankAttrDic(tankId);
        foreach (var kv in tankAttrDic)
        {
            compDic[kv.Key] = kv.Value;
        }

        var barrelAttrDic = CfgDataCollection.GetBarrelCfgData().GetBarrelAttr(tankId, activeBarrelId);
        foreach (var kv in barrelAttrDic)
        {
            compDic[kv.Key] = kv.Value;
        }
        return compDic;
    }

    private void AddArmorEffectAttr(Dictionary<TankAttrType, float> finalAttr, Dictionary<TankAttrType, float> basicAttr, int tankId, int activeArmor)
    {
        // An armor id of zero or below means no armor is fitted, so nothing is added; the turret
        // pass has no such check.
        if (activeArmor <= 0) return;

        var armorAttrDic = CfgDataCollection.GetTankArmorCfgData().GetArmorAttr(tankId, activeArmor);
        foreach (var pair in armorAttrDic)
        {
            TankAttrType attrType = pair.Key;
            float finalAttrValue = 0;
            float value = pair.Value;
            finalAttr.TryGetValue(attrType, out finalAttrValue);
            // Example: basic HP 1000 and final HP already 1100; an armor HP value of 0.2 gives
            // 1100 + 1000 × 0.2 = 1300, while a flat type such as CRI, at 0.05 with a value of
            // 0.1, becomes 0.15.
            if (IsValueAddAttrType(attrType))
            {
                finalAttr[attrType] = finalAttrValue + value;
            }
            else
            {
                float basicAttrValue = 0;
                basicAttr.TryGetValue(attrType, out basicAttrValue);
                finalAttr[attrType] = finalAttrValue + basicAttrValue * value;
            }
        }
    }

    private void AddTurretEffectAttr(Dictionary<TankAttrType, float> finalAttr, Dictionary<TankAttrType, float> basicAttr, int tankId, int activeTurret)
    {
        // The turret id has already been resolved from the profile by CalcTankFinalAttr when the
        // caller passed a negative one.
        var turretAttrDic = CfgDataCollection.GetTurretCfgData().GetAddAttr(tankId, activeTurret);
        foreach (var pair in turretAttrDic)
        {
            TankAttrType attrType = pair.Key;
            float finalAttrValue = 0;
            float value = pair.Value;
            finalAttr.TryGetValue(attrType, out finalAttrValue);
            if (IsValueAddAttrType(attrType))
            {
                finalAttr[attrType] = finalAttrValue + value;
            }
            else
            {
                float basicAttrValue = 0;
                basicAttr.TryGetValue(attrType, out basicAttrValue);
                finalAttr[attrType] = finalAttrValue + basicAttrValue * value;
            }
        }
    }

    private void AddTankUpgradeEffectAttr(Dictionary<TankAttrType, float> finalAttr, Dictionary<TankAttrType, float> basicAttr, TankRarity tankRarity, int tankLevel)
    {
        // Bonuses depend on rarity and current level, not on the tank id itself.
        var tankUpgradeAttrDic = CfgDataCollection.GetTankUpgradeAttrCfgData().GetAddAttrDic(tankRarity, tankLevel);
        foreach (var kv in tankUpgradeAttrDic)
        {
            TankAttrType tankAttrType;
            // Effects are keyed by TankUpgradeEffect and translated to TankAttrType here; unmapped
            // keys fall through unused.
            if (TankUpgradeEffect2TankAttrTypeMap.TryGetValue(kv.Key, out tankAttrType))
            {
                float finalAttrValue = 0;
                float value = kv.Value;
                finalAttr.TryGetValue(tankAttrType, out finalAttrValue);
                if (IsValueAddAttrType(tankAttrType))
                {
                    finalAttr[tankAttrType] = finalAttrValue + value;
                }
                else
                {
                    float basicAttrValue = 0;
                    basicAttr.TryGetValue(tankAttrType, out basicAttrValue);
                    finalAttr[tankAttrType] = finalAttrValue + basicAttrValue * value;
                }
            }
        }
    }

    private void AddTankSubassemblyEffectAttr(Dictionary<TankAttrType, float> finalAttr, Dictionary<TankAttrType, float> basicAttr, int tankId)
    {
        for (int k=0;k< tankSubassemblyTypeArr.Length;++k)
        {
            TankSubassemblyType pos = tankSubassemblyTypeArr[k] ;
            int level = ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel(tankId, pos);
            // A level of zero or below means the part has no subassembly upgrade, so its effect
            // table is not looked up.
            if (level <= 0)
            {
                continue;
            }
            var tankSubAttrDic = CfgDataCollection.GetTankSubassemblyCfgData().GetEffect(pos, level);
            foreach (var kv in tankSubAttrDic)
            {
                TankAttrType tankAttrType;
                if (TankSubassemblyEffect2TankAttrTypeMap.TryGetValue(kv.Key, out tankAttrType))
                {
                    float finalAttrValue = 0;
                    float value = kv.Value;
                    finalAttr.TryGetValue(tankAttrType, out finalAttrValue);
                    if (IsValueAddAttrType(tankAttrType))
                    {
                        finalAttr[tankAttrType] = finalAttrValue + value;
                    }
                    else
                    {
                        float basicAttrValue = 0;
                        basicAttr.TryGetValue(tankAttrType, out basicAttrValue);
                        finalAttr[tankAttrType] = finalAttrValue + basicAttrValue * value;
                    }
                }
            }
        }
    }

    private void AddTankModuleEffectAttr(Dictionary<TankAttrType, float> finalAttr, Dictionary<TankAttrType, float> basicAttr, int tankId, TankType tankType)
    {
        for (int i = 0; i < tankSubassemblyTypeArr.Length; ++i)
        {
            TankSubassemblyType subassemblyType = tankSubassemblyTypeArr[i];
            // Each part is checked at each fixed technology position.
            for(int j=0;j<techFixedPosArr.Length;++j)
            {
                int pos = techFixedPosArr[j];
                int RDLevel = ProfileMgr.TankTechnologyProfile.GetTechnologyLevel(tankId, subassemblyType, pos);
                // Only researched positions contribute; the module type depends on tank type, part
                // and position, and the module's value depends on the research level.
                if (RDLevel > 0)
                {
                    TankModuleType tankModuleType = CfgDataCollection.GetTankTechnologyCfgData().GetTankModuleTypeAtTechPos(tankType, subassemblyType, pos);
                    float value = CfgDataCollection.GetTankModuleCfgData().GetAttrValue(tankModuleType, RDLevel);
                    TankAttrType attrType = CfgDataCollection.GetTankModuleCfgData().GetAttrType(tankModuleType);
                    float finalAttrValue = 0;
                    finalAttr.TryGetValue(attrType, out finalAttrValue);
                    if (IsValueAddAttrType(attrType))
                    {
                        finalAttr[attrType] = finalAttrValue + value;
                    }
                    else
                    {
                        float basicAttrValue = 0;
                        basicAttr.TryGetValue(attrType, out basicAttrValue);
                        finalAttr[attrType] = finalAttrValue + basicAttrValue * value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes an IDictionary for the base, so CalcAiTankFinalAttr can pass the default attribute
    /// table directly. A coat supplies a single attribute type and value, and an unknown coat id
    /// adds nothing.
    /// </summary>
    private void AddCoatEffectAttr(Dictionary<TankAttrType, float> finalAttr, IDictionary<TankAttrType, float> basicAttr, int coatId)
    {
        var coatCfgInfo = CfgDataCollection.GetCoatCfgData().GetCoatCfgInfo(coatId);
        if (coatCfgInfo == null)
        {
            return;
        }

        var attrType = coatCfgInfo.effectType;
        var value = coatCfgInfo.effectValue;
        float finalAttrValue = 0;
        finalAttr.TryGetValue(attrType, out finalAttrValue);
        if (IsValueAddAttrType(attrType))
        {
            finalAttr[attrType] = finalAttrValue + value;
        }
        else
        {
            float basicAttrValue = 0;
            basicAttr.TryGetValue(attrType, out basicAttrValue);
            finalAttr[attrType] = finalAttrValue + basicAttrValue * value;
        }
    }

    /// <summary>
    /// Uses the final attributes with every id resolved from the profile and no coat applied. The
    /// score multiplies damage, stability, sight, penetration, survivability and mobility factors,
    /// then raises the product to 0.546.
    /// </summary>
    public float CalcTankCombatPower(int tankId)
    {
        var tankAttr = CalcTankFinalAttr(tankId);
        // Example: Damage 100 and RateOfFire 0.5 give 100^1.25 × 0.5 ≈ 316.2 × 0.5 ≈ 158.1.
        float damagePart = Mathf.Pow(tankAttr.Damage, 1.25f) * tankAttr.RateOfFire;
        float stabilityPart = Mathf.Pow(tankAttr.BaseTPM / 45, 0.1f) * Mathf.Pow(2.5f / Mathf.Log(tankAttr.BaseTPM / tankAttr.MaxTPM, Mathf.Exp(1) / tankAttr.TargetingDuration), 0.1f);
        float sightPart = Mathf.Pow(tankAttr.SightRange / 150, 0.2f);
        // With PierceAbility 0 and CRI 0 this factor is 0.85; PierceAbility 1 and CRI 0.2 give
        // (0.85 + 0.5167) × 1.1 ≈ 1.503.
        float pierceAbilityPart = (0.85f + 0.51666665f * tankAttr.PierceAbility) * (1 + tankAttr.CRI / 2);
        // Grows with HP and hidden degree and rises sharply as DmgReduce nears 1; for example, HP
        // 1000 with DmgReduce 0.2 and HiddenDegree 0 gives 1000 / 0.8 = 1250.
        float HPPart = tankAttr.HP * (1 + tankAttr.HiddenDegree / 2) / (1 - tankAttr.DmgReduce);
        float speedPart = Mathf.Pow(tankAttr.MaxSpeed / 12, 0.1f) * Mathf.Pow(tankAttr.MaxAngularVelocity / 30, 0.2f) * Mathf.Pow(tankAttr.TurretRotateSpeed / 35, 0.05f);
        var combatPower = damagePart * stabilityPart * sightPart * pierceAbilityPart * HPPart * speedPart;
        combatPower = Mathf.Pow(combatPower, 0.546f); //0.546是调顺序的,所以先填写为0.546 公布时建议限定为4位小数

        return combatPower;
    }

    /// <summary>
    /// AI tanks skip barrels and all profile bonuses: defaults are overwritten by the AI table,
    /// then an optional coat is applied. Percentage coat effects scale the default value rather
    /// than the AI override, because defaultAttr is passed as the base.
    /// </summary>
    public TankAttr CalcAiTankFinalAttr(int aiID, int coatId)
    {
        TankAttr tankAttr = new TankAttr();

        var defaultAttr = CfgDataCollection.GetBasicAttrCfgData().GetDefaultAttr();
        var finalAttrDic = new Dictionary<TankAttrType, float>();
        foreach (var kv in defaultAttr)
        {
            finalAttrDic[kv.Key] = kv.Value;
        }

        var aiTankAttrDic = CfgDataCollection.GetAICfgData().GetAiTankAttrDic(aiID);
        foreach (var kv in aiTankAttrDic)
        {
            finalAttrDic[kv.Key] = kv.Value;
        }

        if (coatId > 0)
        {
            AddCoatEffectAttr(finalAttrDic, defaultAttr, coatId);
        }

        tankAttr.CoverValueFrom(finalAttrDic);

        return tankAttr;
    }

    /// <summary>
    /// Chooses a coat category by weight, then a coat uniformly within that category; returns 0
    /// when no category is hit or no coat fits.
    /// </summary>
    public int GenerateAiCoat(PvpMatchParam pvpMatchParam, int tankId)
    {
        int returnCoatId = 0;

        float fesCoatProb = pvpMatchParam.fesCoatProb;
        float vipCoatProb = pvpMatchParam.vipCoatProb;
        float comCoatProb = pvpMatchParam.comCoatProb;
        var avatarTypeProbArr = new float[] { fesCoatProb, vipCoatProb, comCoatProb };
        var probSum = 0f;
        for (var i = 0; i < avatarTypeProbArr.Length; ++i)
        {
            probSum += avatarTypeProbArr[i];
        }
        // A weight total of zero or less means no coat.
        if (probSum <= 0f) return returnCoatId;
        // The weights are not normalised by probSum: rand in [0, 1] is walked down the festival,
        // VIP and common weights in order. With weights 0.2, 0.3 and 0.1, rand 0.45 leaves 0.25
        // after the first weight, which is below 0.3, so VIP is chosen; rand 0.7 passes all three
        // and selects nothing.
        var rand = UnityEngine.Random.Range(0f, 1f);
        var chooseIndex = -1;
        for (var i = 0; i < avatarTypeProbArr.Length; ++i)
        {
            var avatarTypeProb = avatarTypeProbArr[i];
            if (rand < avatarTypeProb)
            {
                chooseIndex = i;
                break;
            }
            rand -= avatarTypeProb;
        }
        if (chooseIndex < 0) return returnCoatId;

        var coatIdList = new List<int>();
        var allCoatIdList = CfgDataCollection.GetCoatCfgData().AllCoat;
        // Festival coats qualify only once this client time is past their start time.
        var curTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        for (var i = 0; i < allCoatIdList.Count; ++i)
        {
            var coatId = allCoatIdList[i];
            var coatCfgInfo = CfgDataCollection.GetCoatCfgData().GetCoatCfgInfo(coatId);
            if (!coatCfgInfo.IsSuitTank(tankId)) continue;
            // Index 0 keeps started time-limited coats, 1 keeps non-time-limited VIP coats and 2
            // keeps non-time-limited non-VIP coats; every case first requires the coat to suit
            // this tank.
            if (chooseIndex == 0)
            {
                if (coatCfgInfo.etcInfo.timeLimit == 1 && curTime > coatCfgInfo.etcInfo.startTime)
                {
                    coatIdList.Add(coatId);
                }
            }
            else if (chooseIndex == 1)
            {
                if (coatCfgInfo.etcInfo.timeLimit != 1 && coatCfgInfo.etcInfo.vip == 1)
                {
                    coatIdList.Add(coatId);
                }
            }
            else if (chooseIndex == 2)
            {
                if (coatCfgInfo.etcInfo.timeLimit != 1 && coatCfgInfo.etcInfo.vip != 1)
                {
                    coatIdList.Add(coatId);
                }
            }
        }
        if (coatIdList.Count > 0)
        {
            var randIndex = UnityEngine.Random.Range(0, coatIdList.Count);
            returnCoatId = coatIdList[randIndex];
        }

        return returnCoatId;
    }

    /// <summary>
    /// Uses the same weighted walk as GenerateAiCoat, but the chosen index is shifted by one, so 0
    /// means the Common fallback when the weights sum to zero or rand passes them all.
    /// </summary>
    public int GenerateAiAvatar(PvpMatchParam pvpMatchParam)
    {
        float flagAvatarProb = pvpMatchParam.flagAvatarProb;
        float vipAvatarProb = pvpMatchParam.vipAvatarProb;
        float chargeAvatarProb = pvpMatchParam.chargeAvatarProb;
        var avatarTypeProbArr = new float[] { flagAvatarProb, vipAvatarProb, chargeAvatarProb };
        var probSum = 0f;
        for (var i = 0; i < avatarTypeProbArr.Length; ++i)
        {
            probSum += avatarTypeProbArr[i];
        }
        var chooseIndex = 0;
        if (probSum > 0f)
        {
            var rand = UnityEngine.Random.Range(0f, 1f);
            for (var i = 0; i < avatarTypeProbArr.Length; ++i)
            {
                var avatarTypeProb = avatarTypeProbArr[i];
                if (rand < avatarTypeProb)
                {
                    chooseIndex = i + 1;
                    break;
                }
                rand -= avatarTypeProb;
            }
        }

        var allAvatar = CfgDataCollection.GetAvatarCfgData().GetAllAvatarInfo();
        var avatarIdArray = new List<string>();
        foreach (var avatar in allAvatar)
        {
            // Indexes 1 to 3 keep Flag, Vip and Charge avatars, and any other index keeps Common
            // ones.
            var matchType = false;
            if (chooseIndex == 1)
            {
                if (avatar.type == AvatarType.Flag)
                {
                    matchType = true;
                }
            }
            else if (chooseIndex == 2)
            {
                if (avatar.type == AvatarType.Vip)
                {
                    matchType = true;
                }
            }
            else if (chooseIndex == 3)
            {
                if (avatar.type == AvatarType.Charge)
                {
                    matchType = true;
                }
            }
            else
            {
                if (avatar.type == AvatarType.Common)
                {
                    matchType = true;
                }
            }
            if (matchType)
            {
                avatarIdArray.Add(avatar.id);
            }
        }

        // Avatar ids are stored as strings; 1 is returned when no avatar matches the type or the
        // picked id does not parse as an integer.
        var returnAvatarId = 1;
        if (avatarIdArray.Count > 0)
        {
            var randIndex = UnityEngine.Random.Range(0, avatarIdArray.Count);
            if (!int.TryParse(avatarIdArray[randIndex], out returnAvatarId))
            {
                returnAvatarId = 1;
            }
        }

        return returnAvatarId;
    }
};
