/*
 * Picks an attack target for an AI tank by a weighted random choice among enemies. It also tells
 * which tank states count as avoidance states. SearchTargetByWeight reads every alive battlefield
 * unit and keeps the enemies. It scores each one with AITankEntity.CalcTargetWeight, rolls once
 * over the summed clamped scores, and passes the result, which may be null, to SetAttackTarget.
 * IsSpecialState is static, so other state classes check it without an instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AISearchTargetStateMachine : AITankSimpleStateMachine
{
    /// <summary>
    /// One candidate: weight is the raw score, and prob is that score clamped to 0..1, which is its
    /// share of the roll.
    /// </summary>
    public class SeaarchTargetInfo
    {
        public ObjectEntity targetObject;
        public float weight;
        public float prob;
    }

    public AISearchTargetStateMachine(AITankEntity entity)
        :base(entity)
    {
        entity.OnBeAttackAction += OnBeAttackAction;
    }
    private void SetTarget(int targetId)
    {
        ObjectEntity obj = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(targetId);
        if (obj != null)
        {
            Entity.SetAttackTarget(obj);
        }
    }

    private void OnBeAttackAction(int attackerId)
    {

    }


    public void TryDiscardTargetAfterStateChange()
    {
    }

    public void SearchTargetByWeight(ObjectEntity fixedTarget = null)
    {
        AITankEntity entity = Entity;
        Vector3 selfPos = entity.AITrans.position;
        List<ObjectEntity> objList = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
        bool enemyFind = true;

        if (enemyFind)
        {
            List<SeaarchTargetInfo> seaarchTargetInfoList = new List<SeaarchTargetInfo>();
            float probSum = 0.0f;
            for (int i = 0; i < objList.Count; i++)
            {
                ObjectEntity obj = objList[i];
                if (!entity.IsEnemy(obj))
                {
                    continue;
                }
                // A passed fixedTarget is kept even when it is not exposed. Every other enemy must
                // be exposed to become a candidate.
                if (fixedTarget != null && fixedTarget == obj)
                {

                }
                else if (!obj.IsExposed)
                {
                    continue;
                }
                float weight = AITankEntity.CalcTargetWeight(entity, obj);
                SeaarchTargetInfo info = new SeaarchTargetInfo();
                info.targetObject = obj;
                info.weight = weight;
                info.prob = Mathf.Clamp01(weight);
                probSum += info.prob;
                seaarchTargetInfoList.Add(info);
            }
            ObjectEntity target = null;
            if (seaarchTargetInfoList.Count > 0)
            {
                // Roulette roll. With probs 0.2, 0.5 and 0.3 and a roll of 0.6, the first entry
                // fails (0.6 ≥ 0.2, leaving 0.4) and the second wins (0.4 < 0.5). If every prob is
                // 0, the sum and the roll are both 0, nothing is chosen and the target becomes
                // null.
                float randProb = UnityEngine.Random.Range(0.0f, probSum);
                for (int i = 0; i < seaarchTargetInfoList.Count; i++)
                {
                    if (randProb < seaarchTargetInfoList[i].prob)
                    {
                        target = seaarchTargetInfoList[i].targetObject;
                        break;
                    }
                    else
                    {
                        randProb -= seaarchTargetInfoList[i].prob;
                    }
                }
            }

            entity.SetAttackTarget(target);
        }
        else
        {
            entity.SetAttackTarget(null);
        }
    
    }

    /// <summary>
    /// True for the avoidance and break-away states. The target-search state skips its searching
    /// and attacker handling during these states.
    /// </summary>
    public static bool IsSpecialState(AITankStateType state)
    {
        if(state == AITankStateType.AvoidBuildingObstacle
            || state == AITankStateType.AvoidCrowd
            || state == AITankStateType.AvoidObstacle
            || state == AITankStateType.AvoidObstaclePending
            || state == AITankStateType.BreakAway)
        {
            return true;
        }
        return false;
    }
}
