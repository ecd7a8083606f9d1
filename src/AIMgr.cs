/*
 * Tracks which AI tanks block which after they collide, and maps scene object entities to their AI
 * tank controllers. A collision report is checked after a half-second coroutine wait. Each tank's
 * current major state decides who blocks whom, and the pair is recorded in a blocker-to-stopped
 * table. Tanks that were waiting on the newly stopped tank are then pushed into avoidance. The
 * destroy listener finds tanks through the entity map, so a tank's blocker entry is dropped only
 * if it was mapped. A static section hands out rotating, cached localized names per actor number.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// AI管理器
/// </summary>
public class AIMgr : MonoSingletonAC<AIMgr>
{
    /// <summary>
    /// AI相互卡住，谁阻止谁走
    /// </summary>
    private Dictionary<AITankEntity, List<AITankEntity>> aiStopOthers = new Dictionary<AITankEntity, List<AITankEntity>>();

    /// <summary>
    /// 所有的AI,其中对应关系
    /// </summary>
    private Dictionary<ObjectEntity, AITankEntity> aiEntityMap = new Dictionary<ObjectEntity, AITankEntity>();

    protected override void Construct()
    {
        // Paired with the RemoveListener call in Release, so the handler is not left subscribed
        // after release.
        Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", OnObjectEntityDestroy);
    }

    protected override void Release()
    {
        aiStopOthers.Clear();
        aiEntityMap.Clear();

        Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", OnObjectEntityDestroy);
    }

    /// <summary>
    /// 处理AI之间的碰撞
    /// </summary>
    /// <param name="entityA"></param>
    /// <param name="entityB"></param>
    public void PostProcessingAICollisionAI(AITankEntity entityA, AITankEntity entityB)
    {
        float delay = 0.5f;
        // The states are compared after the wait, not at the moment of contact.
        StartCoroutine(_PostProcessingAICollisionAI(entityA, entityB, delay));
    }

    private IEnumerator _PostProcessingAICollisionAI(AITankEntity entityA, AITankEntity entityB, float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        if (entityA == null || entityB == null)
        {
            //做为目标的物体还是有可能被销毁的
            yield break;
        }


        // True means the tank is stopped (Idle or AvoidObstaclePending), so "false" marks the
        // one doing the pushing.
        bool isStopByCollisionA = IsStopByCollision(entityA);
        bool isStopByCollisionB = IsStopByCollision(entityB);

        AITankEntity blockEntity = null;
        AITankEntity stopEntity = null;

        // Only B still moving means B drove into A: A is recorded as the blocker and B as the one
        // it stops.
        if (isStopByCollisionA && !isStopByCollisionB)
        {
            //b挖到a了,a停下
            blockEntity = entityA;
            stopEntity = entityB;
        }
        else if (isStopByCollisionB && !isStopByCollisionA)
        {
            //a挖到b了，b停下
            blockEntity = entityB;
            stopEntity = entityA;
        }
        else if (!isStopByCollisionA && !isStopByCollisionB)
        {
            //相互挖到对方了，都停
            LetEntityDoAvoid(entityA);
            LetEntityDoAvoid(entityB);
        }
        else
        {
            //最开始碰到挡板就是这种情况,不处理
        }

        // Reached with nulls when both tanks are stopped or both were moving.
        if (blockEntity == null || stopEntity == null)
        {
            yield break;
        }

        List<AITankEntity> stopByBlockList = null;
        // Each blocker's list is created on first use, and the Contains check keeps a stopped tank
        // in it once even if the same pair collides again.
        if (!aiStopOthers.TryGetValue(blockEntity, out stopByBlockList))
        {
            stopByBlockList = new List<AITankEntity>();
            aiStopOthers[blockEntity] = stopByBlockList;
        }

        if (!stopByBlockList.Contains(stopEntity))
        {
            stopByBlockList.Add(stopEntity);
        }

        //被挖的AI要求恢复自己挖的人，恢复走动
        List<AITankEntity> stopOthers = null;
        // Example: A was recorded earlier as the blocker of B, so aiStopOthers[A] is [B]. Later A
        // drives into a stopped tank and becomes stopEntity here. B, if still stopped, is put into
        // avoidance, and A's list is emptied.
        if (aiStopOthers.TryGetValue(stopEntity, out stopOthers))
        {
            for (int i = 0; i < stopOthers.Count; i++)
            {
                var stopedAI = stopOthers[i];
                // Tanks that are already moving again keep their current state.
                if (IsStopByCollision(stopedAI))
                {
                    LetEntityDoAvoid(stopedAI);
                }
            }
            // The list is cleared, not removed, so the key stays with an empty list.
            stopOthers.Clear();
        }
    }

    /// <summary>
    /// State for collision
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    private bool IsStopByCollision(AITankEntity entity)
    {
        AITankStateType curState = entity.MajorStateMachine.CurrentStateType;

        // Any state other than these two counts as moving.
        if (curState == AITankStateType.AvoidObstaclePending || curState == AITankStateType.Idle)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// State
    /// </summary>
    /// <param name="entity"></param>
    private void LetEntityDoAvoid(AITankEntity entity)
    {
        // After entering this state, the tank counts as stopped for IsStopByCollision.
        var state = entity.InstanceState<AITankState_AvoidObstaclePending>();
        entity.MajorStateMachine.EnterState(state);
        state.SetSustain(-1);
    }

    /// <summary>
    /// 向地图中添加的AI的对应关系
    /// </summary>
    /// <param name="objEntity"></param>
    /// <param name="aiEntity"></param>
    public void MapAITankEntity(ObjectEntity objEntity, AITankEntity aiEntity)
    {
        if (objEntity == null)
        {
            return;
        }

        // The indexer overwrites an earlier mapping for the same object. A null aiEntity is stored
        // as given.
        this.aiEntityMap[objEntity] = aiEntity;
    }

    /// <summary>
    /// 向地图中销毁的AI的对应关系
    /// </summary>
    /// <param name="objEntity"></param>
    public void RemoveAITankEntityFromMap(ObjectEntity objEntity)
    {
        if (objEntity == null)
        {
            return;
        }
        this.aiEntityMap.Remove(objEntity);
    }

    /// <summary>
    /// 根据ObjectEntity获取AI对象
    /// </summary>
    /// <param name="objEntity"></param>
    /// <returns></returns>
    public AITankEntity GetAITankEntity(ObjectEntity objEntity)
    {
        AITankEntity aiEntity = null;
        // TryGetValue throws on a null key, so callers must pass a non-null entity.
        if (aiEntityMap.TryGetValue(objEntity, out aiEntity))
        {
            return aiEntity;
        }
        return null;
    }

    void OnObjectEntityDestroy(ObjectEntity entity)
    {
        AITankEntity aiEntity = GetAITankEntity(entity);
        if (aiEntity != null)
        {
            // Only the destroyed tank's own list goes away. It can still appear in other blockers'
            // lists.
            aiStopOthers.Remove(aiEntity);
        }
    }

    #region Training Camp Ai names

    /// <summary>
    /// Static, so the rotation and cache are shared by every AIMgr and survive Release.
    /// </summary>
    private static int genAiNameIdx = 0;
    private static List<string> aiNameKeys = new List<string>() { "TTR_Edward", "TTR_Powell", "TTR_Scott", "TTR_Rose", "TTR_Bohr" };
    private static Dictionary<int, string> nameCacheDic = new Dictionary<int, string>();

    /// <summary>
    /// 清除指定玩家连续对应的外号（也就是清楚actorNr连续对应的外号）
    /// </summary>
    public static void ClearGenerateTrainingCampAiName()
    {
        // The next new actor starts again from the first name key.
        genAiNameIdx = 0;
        nameCacheDic.Clear();
    }

    /// <summary>
    /// 获取外号（也就是玩家连续对外暴露的假名）
    /// </summary>
    /// <returns></returns>
    public static string GenerateTrainingCampAiName(int actorNr)
    {
        string name;
        if (!nameCacheDic.TryGetValue(actorNr, out name))
        {
            // With five keys, new actors 10 through 15 get Edward, Powell, Scott, Rose, Bohr, then
            // Edward again. A repeated actorNr returns its cached name and does not advance the
            // index.
            genAiNameIdx = genAiNameIdx % aiNameKeys.Count;
            name = LanguageManager.GetValue(aiNameKeys[genAiNameIdx]);
            nameCacheDic[actorNr] = name;
            genAiNameIdx++;
        }
        return name;
    }
    #endregion
}
