/*
 * Tracks battlefield entities through the "ObjectEntityInited" and "ObjectEntityDestroy" messenger
 * events, which are subscribed in Construct and unsubscribed in Release. It keeps one list of
 * every entity ever seen and one list of entities not yet destroyed. On init, other players'
 * entities from non-teammate camps are added to the view system's lock targets, and the local
 * player's entity is remembered. Lookups, AI shutdown, hiding and proximity checks all read these
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattlefieldUnitsMgr : MonoSingleton<BattlefieldUnitsMgr>
{
    public TankViewSystem ViewSystem;

    /// <summary>
    /// Entities are removed on the destroy event; the getter hands out this same list, not a copy.
    /// </summary>
    private readonly List<ObjectEntity> _allAliveMemebers = new List<ObjectEntity>();
    public List<ObjectEntity> AllAliveMembers { get { return _allAliveMemebers; } }

    /// <summary>
    /// Entities are only ever added here, so HideAll also reaches entities that were already
    /// destroyed.
    /// </summary>
    private readonly List<ObjectEntity> _allMemebers = new List<ObjectEntity>();

    public ObjectEntity PlayerObjectEntity { get; private set; }

    protected override void Construct()
    {
        AddListener();
    }

    protected override void Release()
    {
        RemoveListener();
    }

    /// <summary>
    /// 确保战场单位管理器的启用
    /// </summary>
    public void MakeSureExist() { }

    // Use this for initialization
    void Start()
    {
        // A view system assigned in the inspector is kept; otherwise the first one found in the
        // scene is used.
        if (ViewSystem == null)
            ViewSystem = FindObjectOfType<TankViewSystem>();

        SightRadarMgr.InstAC.MakeSureExist();
    }

    #region 事件监听
    private void AddListener()
    {
        Messenger<ObjectEntity>.AddListener("ObjectEntityInited", OnEntityInited);
        Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", OnEntityDestroy);
    }

    private void RemoveListener()
    {
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityInited", OnEntityInited);
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", OnEntityDestroy);
    }

    private void OnEntityInited(ObjectEntity entity)
    {
        // The Contains checks make a repeated init event for the same entity a no-op.
        if (!_allMemebers.Contains(entity))
        {
            _allMemebers.Add(entity);
        }

        if (!_allAliveMemebers.Contains(entity))
        {
            _allAliveMemebers.Add(entity);

            if (!entity.Proxy.IsMyself)
            {
                TargetTank targetTank = entity.EntityTrans.GetComponent<TargetTank>();
                if (targetTank == null)
                {
                    Debug.LogError("targetTank is Null", entity.EntityTrans.gameObject);
                    // The entity is already in both lists at this point; only the lock-target step
                    // is skipped.
                    return;
                }

                if (ViewSystem != null)
                {
                    // Only entities outside the player's team camp become lock targets.
                    if (!GameRoomMgr.IsPlayerTeamate(entity.Proxy.Camp))
                        ViewSystem.LockTargets.Add(targetTank);
                }
                else
                {
                    Debug.LogError("ViewSystem 没有引用");
                }
            }
            else
            {
                PlayerObjectEntity = entity;
            }
        }
    }

    private void OnEntityDestroy(ObjectEntity entity)
    {
        // Remove does nothing if the entity is absent, and the entity stays in _allMemebers.
        _allAliveMemebers.Remove(entity);
    }

    #endregion 事件监听

    /// <summary>
    /// 通过玩家的ID和阵营来获取对应的玩家
    /// </summary>
    public ObjectEntity GetAliveEntity(int entityId)
    {
        // Matches on ActorNr alone and returns the first hit, or null if no alive entity has that
        // id.
        foreach (var entity in _allAliveMemebers)
        {
            if (entity.Proxy.ActorNr == entityId)
                return entity;
        }
        return null;
    }

    /// <summary>
    /// 停用所有ai
    /// </summary>
    public void ShutdownAllAI()
    {
        foreach (var item in _allAliveMemebers)
        {
            // Only AI tank entities are checked, and those without an AITankControl component are
            // skipped.
            if (item is ObjectEntity_AITank)
            {
                var brain = item.EntityTrans.GetComponent<AITankControl>();
                if (brain != null)
                {
                    brain.Shutdown();
                }
            }
        }
    }

    /// <summary>
    /// 隐藏所有对象的模型和特效
    /// </summary>
    public void HideAll()
    {
        foreach (var item in _allMemebers)
        {
            if (item != null)
            {
                item.Boot.HideAll();
            }
        }
    }

    /// <summary>
    /// 是否有人在指定的位置范围内
    /// </summary>
    /// <param name="position"></param>
    /// <param name="dis"></param>
    /// <returns></returns>
    public bool IsAnybodyNearPosition(Vector3 position, float dis, ObjectEntity exceptEntity)
    {
        bool isAnybodyNear = false;
        // Comparing squared lengths avoids a square root. For example, dis 3 gives 9, and an
        // offset of (2,2,0) has squared length 8 < 9, so it counts.
        var sqrDistance = dis * dis;
        for (int i = 0; i < _allAliveMemebers.Count; i++)
        {
            var item = _allAliveMemebers[i];
            // Entities still in the list whose proxy reports not alive are ignored, as is the
            // excluded entity; the comparison is strict, so a distance exactly equal to dis does
            // not count.
            if (!item.Proxy.IsAlive) continue;
            if (item == exceptEntity) continue;
            if ((item.EntityTrans.position - position).sqrMagnitude < sqrDistance)
            {
                isAnybodyNear = true;
                break;
            }
        }
        return isAnybodyNear;
    }
}
