/*
 * Target-keeping state for an AI tank, run every tick. Excute searches through
 * SearchTargetStateMachine when the tank has just lost its target or has had none for four
 * seconds. It also tries a global switch at most every four seconds, records when the target
 * changed, and reselects the major state when the target stops being exposed. OnBeAttackAction,
 * subscribed in Enter and removed in Exit, may retarget toward an attacker. Searching and attacker
 * handling are skipped in special states, and switching is held off for twenty seconds after the
 * last switch.
 */
using UnityEngine;
using System.Diagnostics;

public class AITankSearchTarget_Default : IAITankState, IAIBasicState
{
    #region 接口实现
    private AITankStateMachine stateMachine;
    public AITankStateType StateType
    {
        get { return AITankStateType.SearchTarget_Default; }
    }

    public int Substep { get; private set; }


    public void Enter(AITankEntity entity)
    {
        stateMachine = entity.MajorStateMachine;
        lastSearchTargetTime = Time.time;
        this.entity = entity;
        lastHasTarget = false;
        lastTargetObject = null;
        lastTargetExposed = false;
        // Starting at 0 means the twenty-second hold is measured from game start, not from Enter.
        lastSwitchTarTime = 0f;
        entity.OnBeAttackAction += OnBeAttackAction;
        // The first global switch attempt waits four seconds after Enter.
        lastTryGlobalSwitchTarTime = Time.time;
    }

    public bool Excute()
    {
        AITankStateType curState = stateMachine.CurrentStateType;

        bool isSpecialState = AISearchTargetStateMachine.IsSpecialState(curState);

        if (!isSpecialState)
        {
            bool hasTarget = entity.HasTarget;
            ObjectEntity targetObj = entity.AttackTargetEntity;

            // A target lost since the previous tick triggers a search at once, without waiting for
            // the interval.
            if (lastHasTarget && !hasTarget)
            {
                lastSearchTargetTime = Time.time;
                stateMachine.SearchTargetStateMachine.SearchTargetByWeight(null);
            }
            if (!entity.HasTarget && Time.time - lastSearchTargetTime > searchTargetInterval)
            {
                lastSearchTargetTime = Time.time;
                stateMachine.SearchTargetStateMachine.SearchTargetByWeight(null);
            }
            hasTarget = entity.HasTarget;
            targetObj = entity.AttackTargetEntity;
        }

        // A global switch needs a target, twenty seconds since the last switch and four seconds
        // since the last attempt.
        if (Time.time - lastSwitchTarTime > blockGlobalSwitchTarSustain && entity.HasTarget
            && (Time.time - lastTryGlobalSwitchTarTime) > 4.0f)
        {
            lastTryGlobalSwitchTarTime = Time.time;
            TryGlobalSwitchTarget();
        }

        // The switch time is stamped whenever the target object differs from the previous tick's,
        // including when it is lost, or when a target is first acquired.
        if (lastHasTarget)
        {
            if (lastTargetObject != entity.AttackTargetEntity)
            {
                lastSwitchTarTime = Time.time;
            }
        }
        else if (entity.HasTarget)
        {
            lastSwitchTarTime = Time.time;

        }

        lastHasTarget = entity.HasTarget;
        lastTargetObject = entity.AttackTargetEntity;

        if (lastHasTarget)
        {
            bool exposedState = entity.AttackTargetEntity.IsExposed;
            // This fires only on an exposed-to-hidden change. A target that is already hidden when
            // acquired does not trigger it, because lastTargetExposed starts false.
            if (lastTargetExposed && !exposedState)
            {
                //记录下丢失的位置
                entity.AttackTargetPositionBeforeExposed = entity.AttackTarget.position;
                entity.MajorStateMachine.ReselectState();
            }
            lastTargetExposed = exposedState;
        }
        else
        {
            lastTargetExposed = false;
        }

        return true;
    }

    public void Exit()
    {
        entity.OnBeAttackAction -= OnBeAttackAction;
    }
    #endregion

    #region 私有
    
    private float lastSearchTargetTime;
    private AITankEntity entity;
    private bool lastHasTarget;
    private ObjectEntity lastTargetObject;
    private bool lastTargetExposed;
    private float searchTargetInterval = 4.0f;
    private float blockAutoSwitchTarSustain = 20.0f;
    private float blockGlobalSwitchTarSustain = 20.0f;
    private float lastSwitchTarTime;
    private float lastTryGlobalSwitchTarTime;


    /// <summary>
    /// Being hit does nothing within twenty seconds of the last target switch or during a special
    /// state.
    /// </summary>
    private void OnBeAttackAction(int attackerId)
    {
        if (Time.time - lastSwitchTarTime < blockAutoSwitchTarSustain)
        {
            return;
        }
        bool isSpecialState = AISearchTargetStateMachine.IsSpecialState(stateMachine.CurrentStateType);

        if (isSpecialState)
        {
            return;
        }

        if (entity.HasTarget)
        {
            ObjectEntity tarEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(attackerId);
            if (tarEntity == null || !entity.IsEnemy(tarEntity) || tarEntity == entity.AttackTargetEntity)
            {
                return;
            }
            if (!tarEntity.IsExposed)
            {
                return;
            }
            // Same rule as for tank collisions: the chance is attacker/current − 1, so an attacker
            // scoring 1.5 against a current 1.0 wins half the time.
            float otherProb = AITankEntity.CalcTargetWeight(entity, tarEntity);
            float currentProb = AITankEntity.CalcTargetWeight(entity, entity.AttackTargetEntity);
            bool switchTarget = false;
            if (Mathf.Approximately(currentProb, 0))
            {
                switchTarget = true;
            }
            else
            {
                float probToSwitch = (otherProb / currentProb - 1);
                float randomProb = UnityEngine.Random.Range(0.0f, 1.0f);
                if (randomProb < probToSwitch)
                {
                    switchTarget = true;
                }
            }
            if(switchTarget)
            {
                entity.SetAttackTarget(tarEntity);
            }
        }
        else
        {
            // With no target, any alive enemy attacker is taken. If it is hidden, its position is
            // saved and the major state is reselected, as when a target stops being exposed.
            ObjectEntity tar = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(attackerId);
            if (tar != null && entity.IsEnemy(tar))
            {
                if (tar.IsExposed)
                {
                    entity.SetAttackTarget(tar);
                }
                else
                {
                    entity.SetAttackTarget(tar);
                    entity.AttackTargetPositionBeforeExposed = tar.EntityTrans.position;
                    entity.MajorStateMachine.ReselectState();
                }
            }
        }
    }

    private void TryGlobalSwitchTarget()
    {
        var objList = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
        ObjectEntity maxPorbObj = null;
        float currentPorb = 0.0f;
        float maxPorb = float.MinValue;


        // Runs only with more than two alive units. The candidate is the best-scoring exposed
        // enemy other than the current target.
        if (objList.Count > 2)
        {
            currentPorb = AITankEntity.CalcTargetWeight(entity, entity.AttackTargetEntity);
            for (int i = 0; i < objList.Count; i++)
            {
                ObjectEntity obj = objList[i];
                if (!entity.IsEnemy(obj))
                {
                    continue;
                }
                if (obj == entity.AttackTargetEntity)
                {
                    continue;
                }
                if (!obj.IsExposed)
                {
                    continue;
                }
                float weight = AITankEntity.CalcTargetWeight(entity, obj);
                if (weight > maxPorb)
                {
                    maxPorb = weight;
                    maxPorbObj = obj;
                }
            }
        }
        if (maxPorbObj != null)
        {
            if (Mathf.Approximately(currentPorb, 0))
            {
                entity.SetAttackTarget(maxPorbObj);
            }
            else
            {
                // The switch chance is (best/current − 2) × 0.5, so the candidate must score over
                // twice the current target. Scores of 1.2 against 0.4 give (3 − 2) × 0.5 = 0.5,
                // and a ratio of four or more always switches.
                float randomProb = (maxPorb / currentPorb - 2.0f) * 0.5f;
                float rdm = UnityEngine.Random.Range(0.0f, 1.0f);
                if (rdm < randomProb)
                {
                    entity.SetAttackTarget(maxPorbObj);
                }
            }
        }
    }

    /// <summary>
    /// Calls to Log are dropped unless the LOG_CHOOSE_TARGET symbol is defined.
    /// </summary>
    [Conditional("LOG_CHOOSE_TARGET")]
    static void Log(string msg)
    {
        UnityEngine.Debug.Log(" ______ Log = " + Time.time + "  msg =" + msg);
    }
    #endregion
}
