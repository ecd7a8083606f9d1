/*
 * Picks the next AI tank state in two passes over fixed tables. First, a per-instance table of
 * entry conditions keeps only the states whose requirements match the current target status. Those
 * requirements cover whether there is a target, whether it is exposed, whether it can be attacked,
 * the distance to it and, for two states, which way the entity faces; states the entity ignores
 * are also dropped. Each surviving state then gets a weight. The weight starts from a per-state
 * row indexed by the entity's BehaviourLevel and is multiplied by factors looked up from enemy HP,
 * enemy tank type, castability, distance, own HP, own feature, recent attackers and own exposure.
 * PickAIStateType drives this flow and draws one state at random in proportion to the weights,
 * returning Null when no state passes the filter. The weight tables are static, built once by the
 * static constructor and shared by every picker.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 根据条件 进入某个状态
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class AIStatePicker
{
    /// <summary>
    /// Equality comparer handed to every state-keyed dictionary in this class, both the static
    /// weight tables and each instance's condition table.
    /// </summary>
    private static AITankStateTypeComparer _aiTankStateTypeComparer;
    /// <summary>
    /// 各状态 的 进入条件 字典
    /// 通过此字段来筛选可供进入的状态
    /// </summary>
    private Dictionary<AITankStateType, AIStateEnterCond> conditionDic;

    /// <summary>
    /// 不同状态概率修正
    /// 按照 各状态 对应 行为度* 配置 灌入数据
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> STATE_PROB_DIC = null;
    /// <summary>
    /// 敌人血量 配置 的 头
    /// </summary>
    private static List<float> enemyHpArgsHead;
    /// <summary>
    /// 敌人血量 配置
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> enemyHpArgsDic;
    /// <summary>
    /// 自身血量 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<float> selfHpArgsHead;
    /// <summary>
    /// 自身血量 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> selfHpArgsDic;
    /// <summary>
    /// 自身特点 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<TankFeature> selfTankFeatureArgsHead;
    /// <summary>
    /// 自身特点 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> selfTankFeatureArgsDic;
    /// <summary>
    /// 敌方坦克 类型 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<TankType> enemyTankTypeArgsHead;
    /// <summary>
    /// 敌方坦克 类型 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> enemyTankTypeArgsDic;
    /// <summary>
    /// 能否击中目标 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<bool> canCastTargetArgsHead;
    /// <summary>
    /// 能否击中目标 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> canCastTargetArgsDic;
    /// <summary>
    /// 周期性攻击者 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<int> periodAttackerArgsHead;
    /// <summary>
    /// 周期性攻击者 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> periodAttackerArgsDic;
    /// <summary>
    /// 被暴露 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<bool> selfExposedArgsHead;
    /// <summary>
    /// 被暴露 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> selfExposedArgsDic;
    /// <summary>
    /// 与目标距离 配置 的 头
    /// 决策 状态 乘系数
    /// </summary>
    private static List<float> dis2TargetArgsHead;
    /// <summary>
    /// 与目标距离 配置
    /// 决策 状态 乘系数
    /// </summary>
    private static Dictionary<AITankStateType, List<float>> dis2TargetArgsDic;

    /// <summary>
    /// AI实体
    /// </summary>
    private AITankEntity aiEntity;

    /// <summary>
    /// Runs once before the class is first used, so every static weight table exists before any
    /// picker is constructed or queried.
    /// </summary>
    static AIStatePicker()
    {
        InitData();
    }

    /// <summary>
    /// Builds the entry-condition table for one entity. CheckCanEnterStateList reads each entry as
    /// three tri-state flags plus an inclusive distance range. Only states listed here can ever
    /// become candidates, and a state also needs a row in STATE_PROB_DIC to get a weight above
    /// zero.
    /// </summary>
    public AIStatePicker(AITankEntity aiEntity)
    {
        this.aiEntity = aiEntity;

        conditionDic = new Dictionary<AITankStateType, AIStateEnterCond>(_aiTankStateTypeComparer);
        // NoTargetMove and NoTargetStand carry identical conditions, so their weights decide
        // between them; NoTargetStand's base weight in STATE_PROB_DIC is zero at every level.
        conditionDic[AITankStateType.NoTargetMove] = new AIStateEnterCond(-1, 0, -1, -2000f, 2000f);
        conditionDic[AITankStateType.NoTargetStand] = new AIStateEnterCond(-1, 0, -1, -2000f, 2000f);
        conditionDic[AITankStateType.CloseToTarget] = new AIStateEnterCond(1, 1, -1, 150f, 2000f);
        conditionDic[AITankStateType.TraceTarget] = new AIStateEnterCond(1, 1, -1, 0f, 2000f);
        conditionDic[AITankStateType.StandingStill] = new AIStateEnterCond(1, 1, 1, 0f, 2000f);
        conditionDic[AITankStateType.NearDisRandomBackward] = new AIStateEnterCond(1, 1, 1, 0f, 2000f);
        conditionDic[AITankStateType.NearDisRandomBackward_Stiffly] = new AIStateEnterCond(1, 1, 1, 10f, 2000f);
        conditionDic[AITankStateType.NearDisRandomForward] = new AIStateEnterCond(1, 1, 0, 0f, 2000f);
        conditionDic[AITankStateType.Tactic] = new AIStateEnterCond(1, 1, 0, 0f, 2000f);
        conditionDic[AITankStateType.TraceFakeTarget] = new AIStateEnterCond(1, -1, 0, 0f, 2000f);
        conditionDic[AITankStateType.OverRangeTrace] = new AIStateEnterCond(1, 1, 0, 0f, 2000f);
        conditionDic[AITankStateType.SeekShelter] = new AIStateEnterCond(1, 0, 0, 0f, 2000f);
        conditionDic[AITankStateType.Ambush] = new AIStateEnterCond(1, 1, 1, 100f, 2000f);
        conditionDic[AITankStateType.MovingAttak] = new AIStateEnterCond(1, 1, 0, 50f, 2000f);
        conditionDic[AITankStateType.AroundTheBackAttack] = new AIStateEnterCond(1, 1, 0, 20f, 100f);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private static void InitData()
    {
        // Base weights per state, one column per behaviour level. ChooseState clamps the level to
        // the row length and reads index level - 1. With eight columns, level 3 gives
        // StandingStill 65, and level 12 reads the eighth value.
        STATE_PROB_DIC = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        STATE_PROB_DIC[AITankStateType.NoTargetMove] = new List<float> { 100, 100, 100, 100, 100, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.NoTargetStand] = new List<float> { 0, 0, 0, 0, 0, 0, 0, 0 };
        STATE_PROB_DIC[AITankStateType.CloseToTarget] = new List<float> { 100, 100, 100, 100, 100, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.TraceTarget] = new List<float> { 100, 100, 100, 100, 100, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.StandingStill] = new List<float> { 100, 80, 65, 55, 45, 35, 30, 25 };
        STATE_PROB_DIC[AITankStateType.NearDisRandomBackward] = new List<float> { 40, 42, 44, 46, 48, 50, 50, 50 };
        STATE_PROB_DIC[AITankStateType.NearDisRandomForward] = new List<float> { 40, 42, 44, 46, 48, 50, 50, 50 };
        // Tactic rises from 10 at level 1 to 100 at level 8 while StandingStill falls from 100 to
        // 25, so higher levels shift weight from standing still toward Tactic.
        STATE_PROB_DIC[AITankStateType.Tactic] = new List<float> { 10, 25, 40, 50, 70, 80, 90, 100 };
        STATE_PROB_DIC[AITankStateType.TraceFakeTarget] = new List<float> { 100, 100, 100, 100, 100, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.OverRangeTrace] = new List<float> { 20, 30, 40, 50, 55, 60, 65, 70 };
        STATE_PROB_DIC[AITankStateType.SeekShelter] = new List<float> { 10, 20, 30, 40, 45, 50, 55, 60 };
        STATE_PROB_DIC[AITankStateType.Ambush] = new List<float> { 60, 60, 60, 60, 60, 60, 60, 60 };
        STATE_PROB_DIC[AITankStateType.MovingAttak] = new List<float> { 0, 10, 20, 40, 60, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.AroundTheBackAttack] = new List<float> { 0, 10, 20, 40, 60, 100, 100, 100 };
        STATE_PROB_DIC[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 0, 20, 40, 60, 80, 100, 100, 100 };


        // Enemy-HP thresholds run from high to low, and each state's row below is parallel to this
        // head. ModifyChooseStateProb uses the first threshold the enemy's HPProgress reaches: HP
        // 0.5 stops at 0.4 (index 2), which multiplies TraceTarget by 0.7. HP below 0 reaches no
        // threshold and leaves the weight unchanged.
        enemyHpArgsHead = new List<float> { 0.8f, 0.6f, 0.4f, 0.2f, 0f };
        enemyHpArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        enemyHpArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.TraceTarget] = new List<float> { 0.4f, 0.55f, 0.7f, 0.85f, 1f };
        enemyHpArgsDic[AITankStateType.StandingStill] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 1f, 0.6f, 0.4f, 0f };
        enemyHpArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 0.2f, 0.4f, 0.6f, 0.8f, 1f };
        enemyHpArgsDic[AITankStateType.Tactic] = new List<float> { 1f, 0.8f, 0.6f, 0.4f, 0.2f };
        enemyHpArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        enemyHpArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 0.8f, 0.7f, 0.6f, 0.5f };
        enemyHpArgsDic[AITankStateType.Ambush] = new List<float> { 1f, 0.8f, 0.6f, 0.4f, 0.2f };
        enemyHpArgsDic[AITankStateType.MovingAttak] = new List<float> { 1f, 0.7f, 0.4f, 0.2f, 0f };
        enemyHpArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 1f, 0.7f, 0.4f, 0.2f, 0f };
        enemyHpArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 0.8f, 0.6f, 0.4f, 0.2f };

        // Boolean heads put true in column 0 and false in column 1. For CloseToTarget the row { 0,
        // 1 } zeroes the weight whenever the target can be cast at.
        canCastTargetArgsHead = new List<bool> { true, false };
        canCastTargetArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        canCastTargetArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.CloseToTarget] = new List<float> { 0f, 1f };
        canCastTargetArgsDic[AITankStateType.TraceTarget] = new List<float> { 0f, 1f };
        canCastTargetArgsDic[AITankStateType.StandingStill] = new List<float> { 1f, 0f };
        canCastTargetArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 0f };
        canCastTargetArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.Tactic] = new List<float> { 0.6f, 1f };
        canCastTargetArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.Ambush] = new List<float> { 1f, 0f };
        canCastTargetArgsDic[AITankStateType.MovingAttak] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 1f, 1f };
        canCastTargetArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 1f };

        // Same true-then-false layout, applied to the entity's own exposure: Ambush's { 0, 1 }
        // removes it while the entity itself is exposed.
        selfExposedArgsHead = new List<bool> { true, false };
        selfExposedArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        selfExposedArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.TraceTarget] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.StandingStill] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 0f };
        selfExposedArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 1f, 0f };
        selfExposedArgsDic[AITankStateType.Tactic] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 0.5f, 1f };
        selfExposedArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.Ambush] = new List<float> { 0f, 1f };
        selfExposedArgsDic[AITankStateType.MovingAttak] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 1f, 1f };
        selfExposedArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 0f };

        // Own-HP thresholds follow the same descending-scan rule as the enemy HP head, but these
        // factors apply even with no target. HP 0.3 stops at 0.2 (index 3), giving Tactic a factor
        // of 0.8.
        selfHpArgsHead = new List<float> { 0.8f, 0.6f, 0.4f, 0.2f, 0f };
        selfHpArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        selfHpArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.TraceTarget] = new List<float> { 1f, 0.85f, 0.7f, 0.55f, 0.4f };
        selfHpArgsDic[AITankStateType.StandingStill] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 1f, 0.8f, 0.4f, 0.2f, 0f };
        selfHpArgsDic[AITankStateType.Tactic] = new List<float> { 0.2f, 0.4f, 0.6f, 0.8f, 1f };
        selfHpArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.SeekShelter] = new List<float> { 0.5f, 0.6f, 0.7f, 0.8f, 1f };
        selfHpArgsDic[AITankStateType.Ambush] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        selfHpArgsDic[AITankStateType.MovingAttak] = new List<float> { 1f, 1f, 0.6f, 0.4f, 0.2f };
        selfHpArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 1f, 1f, 0.6f, 0.4f, 0.2f };
        selfHpArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 1f, 1f, 1f, 1f };

        // Attacker-count thresholds 2, 1, 0. Two or more attackers use column 0, one uses column 1
        // and zero uses column 2; a negative count matches nothing and applies no factor.
        // SeekShelter therefore keeps a factor of 1 with two or more attackers and drops to 0 with
        // none.
        periodAttackerArgsHead = new List<int> { 2, 1, 0 };
        periodAttackerArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        periodAttackerArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.TraceTarget] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.StandingStill] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 0f, 0.5f, 1f };
        periodAttackerArgsDic[AITankStateType.Tactic] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 0f, 0f, 0f };
        periodAttackerArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 0.2f, 0f };
        periodAttackerArgsDic[AITankStateType.Ambush] = new List<float> { 0f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.MovingAttak] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 1f, 1f, 1f };
        periodAttackerArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 1f, 1f };

        // Feature heads are matched by equality, so a feature missing from this list finds no
        // column and applies no factor.
        selfTankFeatureArgsHead = new List<TankFeature> { TankFeature.Attack, TankFeature.Defence, TankFeature.Agile, TankFeature.Stiffly };
        selfTankFeatureArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        selfTankFeatureArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f, 1f };
        selfTankFeatureArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f, 1f };
        selfTankFeatureArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 0.8f, 0.2f, 0.1f };
        selfTankFeatureArgsDic[AITankStateType.TraceTarget] = new List<float> { 1f, 0.8f, 0.5f, 0.2f };
        selfTankFeatureArgsDic[AITankStateType.StandingStill] = new List<float> { 0.2f, 0.2f, 0.6f, 0.8f };
        selfTankFeatureArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 0.4f, 0.6f, 1f, 0f };
        selfTankFeatureArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 1f, 0.8f, 0.4f, 0f };
        selfTankFeatureArgsDic[AITankStateType.Tactic] = new List<float> { 0.6f, 0.7f, 0.8f, 0f };
        selfTankFeatureArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f, 1f };
        selfTankFeatureArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 0f, 0f, 0f, 0f };
        selfTankFeatureArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 0.8f, 0.4f, 0.2f };
        selfTankFeatureArgsDic[AITankStateType.Ambush] = new List<float> { 0.6f, 0.4f, 0.2f, 1f };
        selfTankFeatureArgsDic[AITankStateType.MovingAttak] = new List<float> { 0.5f, 0.2f, 1f, 0f };
        selfTankFeatureArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 0.5f, 0.2f, 1f, 0.1f };
        selfTankFeatureArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 0f, 0f, 0f, 1f };

        // Enemy tank type columns follow this order. The type is read from the target's proxy, so
        // this factor is only applied when the entity has a target.
        enemyTankTypeArgsHead = new List<TankType> { TankType.LT, TankType.MT, TankType.HT, TankType.TD };
        enemyTankTypeArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        enemyTankTypeArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f, 1f };
        enemyTankTypeArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f, 1f };
        enemyTankTypeArgsDic[AITankStateType.CloseToTarget] = new List<float> { 0.1f, 0.2f, 0.8f, 1f };
        enemyTankTypeArgsDic[AITankStateType.TraceTarget] = new List<float> { 0.5f, 0.5f, 0.8f, 1f };
        enemyTankTypeArgsDic[AITankStateType.StandingStill] = new List<float> { 0.8f, 0.6f, 0.2f, 0.2f };
        enemyTankTypeArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 1f, 1f, 0.6f, 0.4f };
        enemyTankTypeArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 0.4f, 0.6f, 0.8f, 1f };
        enemyTankTypeArgsDic[AITankStateType.Tactic] = new List<float> { 1f, 0.8f, 0.2f, 0.6f };
        enemyTankTypeArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f, 1f };
        enemyTankTypeArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 0.2f, 0.4f, 0.6f, 1f };
        enemyTankTypeArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 1f, 1f, 1f };
        enemyTankTypeArgsDic[AITankStateType.Ambush] = new List<float> { 1f, 1f, 1f, 1f };
        enemyTankTypeArgsDic[AITankStateType.MovingAttak] = new List<float> { 0.4f, 0.6f, 0.8f, 1f };
        enemyTankTypeArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 0.4f, 0.6f, 0.8f, 1f };
        enemyTankTypeArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 1f, 1f, 1f };

        // Distance thresholds descend to 0, so any non-negative distance lands in some column. A
        // distance of 120 stops at 100 (index 2), where MovingAttak keeps a factor of 1; 160 stops
        // at 150 (index 1) and zeroes it.
        dis2TargetArgsHead = new List<float> { 200f, 150f, 100f, 50f, 0 };
        dis2TargetArgsDic = new Dictionary<AITankStateType, List<float>>(_aiTankStateTypeComparer);
        dis2TargetArgsDic[AITankStateType.NoTargetMove] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.NoTargetStand] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.CloseToTarget] = new List<float> { 1f, 0f, 0f, 0f, 0f };
        dis2TargetArgsDic[AITankStateType.TraceTarget] = new List<float> { 0f, 1f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.StandingStill] = new List<float> { 0.2f, 0.4f, 0.6f, 0.8f, 1 };
        dis2TargetArgsDic[AITankStateType.NearDisRandomBackward] = new List<float> { 0f, 0f, 0.2f, 0.4f, 1 };
        dis2TargetArgsDic[AITankStateType.NearDisRandomForward] = new List<float> { 0f, 0f, 0.2f, 0.4f, 1 };
        dis2TargetArgsDic[AITankStateType.Tactic] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.TraceFakeTarget] = new List<float> { 1f, 1f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.OverRangeTrace] = new List<float> { 1f, 0.8f, 0.5f, 0.2f, 0 };
        dis2TargetArgsDic[AITankStateType.SeekShelter] = new List<float> { 1f, 1f, 0.8f, 0.4f, 0.2f };
        dis2TargetArgsDic[AITankStateType.Ambush] = new List<float> { 1f, 1f, 1f, 0f, 0f };
        dis2TargetArgsDic[AITankStateType.MovingAttak] = new List<float> { 0f, 0f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.AroundTheBackAttack] = new List<float> { 0f, 0f, 1f, 1f, 1f };
        dis2TargetArgsDic[AITankStateType.NearDisRandomBackward_Stiffly] = new List<float> { 1f, 1f, 1f, 1f, 1f };
    }

    /// <summary>
    /// Returns this entity's condition for a state. When the state has no entry, TryGetValue writes
    /// the default of AIStateEnterCond and that default is returned.
    /// </summary>
    public AIStateEnterCond GetStateEnterCond(AITankStateType stateType)
    {
        AIStateEnterCond stateEnterCond;
        conditionDic.TryGetValue(stateType, out stateEnterCond);
        return stateEnterCond;
    }

    /// <summary>
    /// 将可以进入的states计算出来
    /// </summary>
    /// <returns></returns>
    private List<AITankStateType> CheckCanEnterStateList(AIAttackTargetStatus targetStatus)
    {
        List<AITankStateType> resultList = new List<AITankStateType>();

        AITankEntity tankEntity = aiEntity;

        // CalcTargetDetail runs before any filter reads targetStatus, and the same status is later
        // passed on to ChooseState by PickAIStateType.
        tankEntity.CalcTargetDetail(targetStatus);

        // Candidates are appended in the dictionary's enumeration order, and ChooseState walks
        // that same order when it matches its random draw against the weights.
        foreach (var kvp in conditionDic)
        {
            AITankStateType stateType = kvp.Key;
            AIStateEnterCond condition = kvp.Value;

            // Each of the three flags is tri-state: 0 accepts either case, 1 requires the fact to
            // be true and -1 requires it to be false. A failed flag skips the state at once,
            // before any later check.
            if (condition.NeedTarget != 0)
            {
                if (targetStatus.hasTarget)
                {
                    if (condition.NeedTarget == -1) continue;
                }
                else
                {
                    if (condition.NeedTarget == 1) continue;
                }
            }

            if (condition.NeedTargetExposed != 0)
            {
                if (targetStatus.isTargetExplosed)
                {
                    if (condition.NeedTargetExposed == -1) continue;
                }
                else
                {
                    if (condition.NeedTargetExposed == 1) continue;
                }
            }

            if (condition.NeedCanAttackTarget != 0)
            {
                if (targetStatus.canCastTarget)
                {
                    if (condition.NeedCanAttackTarget == -1) continue;
                }
                else
                {
                    if (condition.NeedCanAttackTarget == 1) continue;
                }
            }

            // Both bounds are inclusive, so a distance exactly equal to MinDistance or MaxDistance
            // passes.
            if (targetStatus.dis2Target < condition.MinDistance || targetStatus.dis2Target > condition.MaxDistance) continue;

            // States in the entity's IgnoreStateList are dropped here regardless of the conditions
            // they met or the weight they would get.
            if (tankEntity.IgnoreStateList.Contains(stateType)) continue;

            //判断精彩战斗状态
            if (stateType == AITankStateType.NearDisRandomBackward_Stiffly)
            {
                // This state also needs the entity to face its target almost straight on. Both
                // vectors are flattened onto the horizontal plane so height differences don't
                // change the angle. Vector3.Angle returns an unsigned 0 to 180 degree value, so
                // any deviation under 4 degrees to either side passes. With no attack target or no
                // transform the state is rejected.
                bool res = false;
                if (tankEntity.AttackTarget != null && tankEntity.AITrans != null)
                {
                    Vector3 toTarget = tankEntity.AttackTarget.position - tankEntity.AITrans.position;//自身 看向 目标的朝向
                    Vector3 forard = tankEntity.AITrans.forward;//自身的朝向
                    float h;
                    // The chained assignment zeroes y on both vectors, leaving only their
                    // horizontal parts.
                    toTarget.y = h = 0;
                    forard.y = h;

                    float angle = Vector3.Angle(forard, toTarget);
                    if (angle < 4)
                    {
                        res = true;
                    }
                }
                if (!res)
                {
                    continue;
                }
            }
            else if (stateType == AITankStateType.AroundTheBackAttack)
            {
                // AroundTheBackAttack needs the target off to one side, strictly between 60 and
                // 150 degrees from the flattened forward direction. A target roughly ahead,
                // roughly behind, or a missing target or transform rejects the state.
                bool res = false;
                if (tankEntity.AttackTarget != null && tankEntity.AITrans != null)
                {
                    Vector3 toTarget = tankEntity.AttackTarget.position - tankEntity.AITrans.position;//自身 看向 目标的朝向
                    Vector3 forard = tankEntity.AITrans.forward;//自身的朝向
                    float h;
                    toTarget.y = h = 0;
                    forard.y = h;

                    float angle = Vector3.Angle(forard, toTarget);
                    if (angle > 60 && angle < 150)
                    {
                        res = true;
                    }
                }
                if (!res)
                {
                    continue;
                }
            }

            resultList.Add(stateType);
        }

        return resultList;
    }

    /// <summary>
    /// 选择状态
    /// </summary>
    /// <returns></returns>
    public AITankStateType PickAIStateType()
    {
        // The status object starts empty; the filter step fills in target data through
        // CalcTargetDetail before ChooseState reads castability and distance from it.
        var targetStatus = new AIAttackTargetStatus();
        var stateList = CheckCanEnterStateList(targetStatus);
        
        var tankEntity = aiEntity;
        // BehaviourLevel selects the column of STATE_PROB_DIC; a level of 0 or below leaves every
        // candidate with a weight of zero.
        AITankStateType resultType = ChooseState(stateList, tankEntity.BehaviourLevel, targetStatus);

        return resultType;
    }

    /// <summary>
    /// 选择当前应切换的状态
    /// </summary>
    /// <param name="stateList"></param>
    /// <param name="level"></param>
    /// <param name="targetStatus"></param>
    /// <returns></returns>
    private AITankStateType ChooseState(List<AITankStateType> stateList,int level, AIAttackTargetStatus targetStatus)
    {
        // Weights are computed in stateList order and stored in the parallel list t_probList, so
        // the draw below can map a weight back to its state by index.
        float totalProb = 0f;
        List<float> t_probList = new List<float>(stateList.Count);
        // The target's own state is fetched lazily, at most once per call, because only Tactic
        // candidates need it.
        bool hasCalcEntityTargetState = false;
        AITankStateType entityTargetStateType = AITankStateType.Null;

        AITankEntity tankEntity = aiEntity;

        for (int i = 0; i < stateList.Count; i++)
        {
            List<float> probList = null;
            float prob = 0;
            // A candidate keeps a weight of 0 when the level is 0 or below or when its state has
            // no base row.
            if (level > 0)
            {
                var state = stateList[i];
                if (STATE_PROB_DIC.TryGetValue(state, out probList))
                {
                    // Clamping keeps the index level - 1 inside the row. The clamped value is
                    // written back to level and carries over to the candidates that follow.
                    level = Mathf.Clamp(level, 1, probList.Count);
                    if (probList.Count >= level)
                    {
                        prob = probList[level - 1];  // 获取原始概率
                        if (state == AITankStateType.Tactic)
                        {
                            if (!hasCalcEntityTargetState)
                            {
                                entityTargetStateType = CheckEntityTargetState(tankEntity);
                                hasCalcEntityTargetState = true;
                            }

                            // Tactic is blocked while the target is an AI that is itself currently
                            // in Tactic.
                            if (entityTargetStateType == AITankStateType.Tactic)//互瞄 概率为0
                            {
                                prob = 0;
                            }
                        }

                        // The situation multipliers are applied only to a base weight that was
                        // actually found; ModifyChooseStateProb returns a zero weight untouched.
                        prob = ModifyChooseStateProb(prob, state, targetStatus);//对原始概率进行修正
                    }
                }
            }
            // Every candidate gets an entry, even a zero one, so t_probList stays index-aligned
            // with stateList.
            t_probList.Add(prob);
            totalProb += prob;
        }

        // Stays Null only when stateList is empty. If every weight is 0, the draw is 0 and the
        // first candidate is returned, because 0 <= 0.
        AITankStateType resultType = AITankStateType.Null;
        // Random.Range with float arguments can return either end of the range. The draw is
        // matched against cumulative weights: with weights 40, 0 and 60, a draw of 55 exceeds 40
        // (leaving 15), exceeds 0, and lands in the third state.
        float randowmProb = Random.Range(0, totalProb);
        for (int i = 0; i < t_probList.Count; i++)
        {
            float prob = t_probList[i];
            // A draw equal to a weight's upper edge goes to that state, because the comparison is
            // <=.
            if (randowmProb <= prob)
            {
                resultType = stateList[i];
                break;
            }
            randowmProb -= prob;
        }

        return resultType;
    }

    /// <summary>
    /// 根据情况 进行概率修正
    /// </summary>
    /// <param name="curProb"></param>
    /// <param name="candidateState"></param>
    /// <param name="targetStatus"></param>
    /// <returns></returns>
    private float ModifyChooseStateProb(float curProb, AITankStateType candidateState, AIAttackTargetStatus targetStatus)
    {
        // Multiplies the base weight by one factor per table whose head matches the current
        // situation. Factors compound, so a single 0 removes the state from this pick. Tactic at
        // level 3 has base 40. Enemy HP 0.9 gives 1, an MT target 0.8, a castable target 0.6,
        // distance 120 gives 1. Own HP 0.3 gives 0.8, Agile 0.8, no attackers and not exposed 1.
        // Result: 40 × 0.8 × 0.6 × 0.8 × 0.8 ≈ 12.29.
        float resultProb = curProb;

        var tankEntity = aiEntity;
        if (tankEntity == null) return resultProb;

        // An already-zero weight returns here, skipping every lookup, including the reads of the
        // target's proxy.
        if (Mathf.Approximately(resultProb, 0)) return resultProb;

        List<float> probList = null;
        // The four target factors are applied only when HasTarget is true. Enemy HP and tank type
        // come from the target entity's proxy, but castability and distance come from
        // targetStatus.
        if(tankEntity.HasTarget)
        {
            var enemyHpProgress = tankEntity.AttackTargetEntity.Proxy.HPProgress;
            if (enemyHpArgsDic.TryGetValue(candidateState, out probList))
            {
                // The scan stops at the first threshold reached. If the state's row is shorter
                // than the head, an index past its end skips the factor but still ends the scan.
                for (int i = 0; i < enemyHpArgsHead.Count; i++)
                {
                    if (enemyHpProgress >= enemyHpArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            var tankType = tankEntity.AttackTargetEntity.Proxy.TankType;
            // Tank type needs an exact match against LT, MT, HT or TD; any other type leaves the
            // weight as it is.
            if (enemyTankTypeArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < enemyTankTypeArgsHead.Count; i++)
                {
                    if (tankType == enemyTankTypeArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            var targetInCast = targetStatus.canCastTarget;
            // Column 0 applies when the target can be cast at, column 1 when it can't.
            if (canCastTargetArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < canCastTargetArgsHead.Count; i++)
                {
                    if (targetInCast == canCastTargetArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            var dis2Target = targetStatus.dis2Target;
            // A negative distance reaches no threshold and applies no factor.
            if (dis2TargetArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < dis2TargetArgsHead.Count; i++)
                {
                    if (dis2Target >= dis2TargetArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }
        }

        {
            // Own HP, feature, attacker count and exposure are applied whether or not the entity
            // has a target.
            var selfHpProgress = tankEntity.TankEntity.Proxy.HPProgress;
            if (selfHpArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < selfHpArgsHead.Count; i++)
                {
                    if (selfHpProgress >= selfHpArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            var tankFeature = tankEntity.TankEntity.Proxy.TankFeature;
            if (selfTankFeatureArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < selfTankFeatureArgsHead.Count; i++)
                {
                    if (tankFeature == selfTankFeatureArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            // AttackerInPeriod is compared against the descending 2, 1, 0 head, so any count of
            // two or more uses the first column.
            var periodAttackerCount = tankEntity.AttackerInPeriod;
            if (periodAttackerArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < periodAttackerArgsHead.Count; i++)
                {
                    if (periodAttackerCount >= periodAttackerArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }

            // The entity's own exposure is looked up with the true-first layout of
            // selfExposedArgsHead.
            var selfExposed = tankEntity.TankEntity.IsExposed;
            if (selfExposedArgsDic.TryGetValue(candidateState, out probList))
            {
                for (int i = 0; i < selfExposedArgsHead.Count; i++)
                {
                    if (selfExposed == selfExposedArgsHead[i])
                    {
                        if (i < probList.Count)
                        {
                            resultProb *= probList[i];
                        }
                        break;
                    }
                }
            }
        }

        return resultProb;
    }

    /// <summary>
    /// 获取AI实体状态
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    private static AITankStateType CheckEntityTargetState(AITankEntity entity)
    {
        // Returns the current major state of the target when the target is an AI known to AIMgr.
        // It returns Null for a null entity, no target, a non-AI target or no matching AI entity.
        // ChooseState only compares the result with Tactic.
        AITankStateType resultType = AITankStateType.Null;

        if (entity != null)
        {
            if (entity.HasTarget)
            {
                if (entity.AttackTargetEntity.Proxy.IsAI)
                {
                    var targetAIEntity = MonoSingletonAC<AIMgr>.Inst.GetAITankEntity(entity.AttackTargetEntity);
                    if (targetAIEntity != null)
                    {
                        return targetAIEntity.MajorStateMachine.CurrentStateType;
                    }
                }
            }
        }

        return resultType;
    }

    /// <summary>
    /// The Conditional attribute drops every call to this method at compile time unless
    /// LOG_AI_CHOOSESTATE_ARGS is defined, and the argument expressions at those calls are not
    /// evaluated either.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_AI_CHOOSESTATE_ARGS")]
    static void Log(string msg)
    {
        Debug.Log(" ###### AI 状态概率信息 时间 = " + Time.time + "  msg =" + msg);
    }
}
