/*
 * Base for battlefield entities: it holds the booter, transform, network proxy, combat info and
 * aim area, keeps a smoothed velocity estimate, and moves the tank somewhere valid when it flips
 * over. ExecuteUpdate measures how far the entity moved each frame. For non-mirror proxies it
 * calls TrySetToValidPos once the entity is upside down. That method first tries random nearby
 * terrain, then falls back to tactic-area points. A separate expose state hides the effects of
 * non-teammate entities, with a sustain window that keeps an exposed entity visible for a while
 * after reports stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public abstract class ObjectEntity
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EntityBooter _content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Transform _transform;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PhotonTank _proxy;
    /// <summary>
    /// 上一次的位置
    /// </summary>
    protected Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// 该Entity的作战信息
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetTank _targetTank;
    /// <summary>
    /// Cached delegate, so each Sort call in the fallback search reuses one instance instead of
    /// allocating a new one.
    /// </summary>
    private static readonly Comparison<Vector4> DistComparsion = DistFurther;
    /// <summary>
    /// Sorts by w (squared horizontal distance) in descending order, so the farthest candidate
    /// comes first. Ties compare as equal.
    /// </summary>
    private static int DistFurther(Vector4 x, Vector4 y) { return y.w.CompareTo(x.w); }

    public EntityBooter Boot
    {
        get { return _content; }
        protected set { _content = value; }
    }
    public Transform EntityTrans
    {
        get { return _transform; }
        protected set { _transform = value; }
    }
    public PhotonTank Proxy
    {
        get { return _proxy; }
        protected set { _proxy = value; }
    }

    public TargetTank TargetTank
    {
        get { return _targetTank; }
        protected set { _targetTank = value; }
    }

    /// <summary>
    /// Subclasses receive the booter, transform and proxy here and must store them through the
    /// protected setters, because ExecuteUpdate and the repositioning code read them back.
    /// </summary>
    public abstract void Init(EntityBooter boot, Transform entityTrans, PhotonTank proxy);

    public Vector3 TopCenterPositionInLocal;

    /// <summary>
    /// 瞄准区域（内含射击、对准用的点）
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AimArea _aimArea;
    public AimArea AimArea
    {
        get { return _aimArea; }
        protected set { _aimArea = value; }
    }

    /// <summary>
    /// 推算出来的速度（一定时间内的平均位移）
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Vector3 _estimatedVelocity;
    public Vector3 EstimatedVelocity
    {
        get { return _estimatedVelocity; }
        protected set { _estimatedVelocity = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _mirrorKeepBalanceUtil;
    public float MirrorKeepBalanceUtil
    {
        get { return _mirrorKeepBalanceUtil; }
        set { _mirrorKeepBalanceUtil = value; }
    }

    public void ExecuteUpdate()
    {
        if (EntityTrans != null)
        {
			Vector3 curPos = EntityTrans.position;
			// Raw per-frame velocity; lastPos starts at zero, so the first frame's value can be
			// large and is damped by the blend below.
			Vector3 newVel = (curPos - lastPos) / Time.deltaTime;
			// Exponential smoothing: at 60 fps the blend factor is about 0.033, so each new
			// reading moves the estimate roughly 3% of the way.
			EstimatedVelocity = Vector3.Lerp(EstimatedVelocity, newVel, Time.deltaTime * 2);
			lastPos = curPos;

			if (Proxy != null && !Proxy.IsMirror)
			{
				// A negative dot product means the entity's up axis is tilted more than 90 degrees
				// from world up, i.e. it is lying upside down.
				if (Vector3.Dot(EntityTrans.up, Vector3.up) < 0)
				{
						 TrySetToValidPos();
				}
			}
		}
		else
        {
            EstimatedVelocity = Vector3.zero;
        }
	}

    public void TrySetToValidPos()
    {
        Vector3 pos = EntityTrans.position;
        Vector3 euler = EntityTrans.eulerAngles;

        bool isPosSetToValidOne = false;

        // 1. 先采用战场随机探测方式寻找有效战术区域为出生点
        for (int i = 0; i < 10; i++)
        {
            var testPos = pos;
            // The int overload of Random.Range excludes the max, so offsets are whole units from
            // -10 to 9 on each horizontal axis.
            testPos.x += UnityEngine.Random.Range(-10, 10);
            testPos.z += UnityEngine.Random.Range(-10, 10);
            testPos = TerrainUtils.SearchTerrainSurface(testPos);

            if (TerrainUtils.IsInValidNavArea(testPos))
            {
                testPos = TerrainUtils.FindTankBornPos(testPos);
                // A candidate is accepted only if no other unit is within 5 units of it.
                if (!MonoSingleton<BattlefieldUnitsMgr>.Inst.IsAnybodyNearPosition(testPos, 5, this))
                {
                    if (Proxy.ActionBridge != null)
                    {
                        // Only the yaw is kept, which levels the tank by zeroing pitch and roll.
                        Proxy.ActionBridge.SetTankPositionAndRotation(testPos, Quaternion.Euler(0.0f, euler.y, 0.0f));
                    }
                    isPosSetToValidOne = true;
                    break;
                }
            }
        }

        // 2. 战场探测始终寻都不到可用出生点时采用关卡内固化的战术区域为出生点
        if (!isPosSetToValidOne && MonoSingleton<AITacticAreaMgr>.Exist())
        {
            var tacticAreaList = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
            var posSetFound = new List<Vector4>();
            Vector4 posAndSqrLen;

            foreach (var area in tacticAreaList)
            {
                Vector3 delta = area.AttackPoint - pos;
                delta.y = 0.0f;
                // The w component carries the horizontal squared distance from the current
                // position, so the list can be sorted by it while xyz stays the point.
                posAndSqrLen = new Vector4(area.AttackPoint.x, area.AttackPoint.y, area.AttackPoint.z, delta.sqrMagnitude);
                posSetFound.Add(posAndSqrLen);
                foreach (var shieldingPos in area.ShieldPoints)
                {
                    delta = (Vector3)shieldingPos - pos;
                    delta.y = 0.0f;
                    posAndSqrLen = new Vector4(shieldingPos.x, shieldingPos.y, shieldingPos.z, delta.sqrMagnitude);
                    posSetFound.Add(posAndSqrLen);
                }
            }

            posSetFound.Sort(DistComparsion);
            for (int i = 0; i < posSetFound.Count; i++)
            {
                posAndSqrLen = posSetFound[i];
                // Vector4 converts implicitly to Vector3 here and below, dropping w, so the
                // distance never reaches the position checks.
                if (!MonoSingleton<BattlefieldUnitsMgr>.Inst.IsAnybodyNearPosition(posAndSqrLen, 5, this))
                {
                    posAndSqrLen = TerrainUtils.FindTankBornPos(posAndSqrLen);
                    if (Proxy.ActionBridge != null)
                    {
                        Proxy.ActionBridge.SetTankPositionAndRotation(posAndSqrLen, Quaternion.Euler(0.0f, euler.y, 0.0f));
                    }
                }
            }
        }
    }

    public static Vector3 PutTankOnTerrainSurface(Transform tankTrans)
    {
        if (tankTrans == null)
        {
            return Vector3.zero;
        }

        var pos = tankTrans.position;
        var meshes = tankTrans.GetComponentsInChildren<MeshRenderer>();
        // Starting from a zero-size box at the pivot keeps the pivot inside the bounds even when
        // the tank has no MeshRenderer.
        Bounds meshBounds = new Bounds(pos, Vector3.zero);
        foreach (var mesh in meshes)
        {
            var bound = mesh.bounds;
            meshBounds.Encapsulate(bound);
        }

         // Height of the pivot above the lowest mesh point; e.g. pivot y 2 and lowest mesh y 1.4
         // give 0.6, so on a surface at y 5 the pivot lands at 5.6 and the meshes rest on the
         // ground.
         float realDeltaPos = pos.y - meshBounds.min.y;
         Vector3 curPos = TerrainUtils.SearchTerrainSurface((Vector3)pos);
         curPos.y += realDeltaPos;
        tankTrans.position = curPos;
		return curPos;
	}

    /// <summary>
    /// 本实体是否被玩家（非队友）装置发现
    /// </summary>
    private bool curExposed = false;
    private bool lastExposed = false;
    private float blockExposeStateTime = 0;
    private static float blockExposeStateMinSustain = 10f;
    /// <summary>
    /// Records the applied state and, for entities not on the player's team, hides their effects
    /// while unexposed; teammates' effects are not touched.
    /// </summary>
    private void SwitchExposeState(bool exposed)
    {
        curExposed = exposed;
        if (!GameRoomMgr.IsPlayerTeamate(Proxy.Camp))
        {
            if (Boot != null && Boot.EffectCtrl != null)
                Boot.EffectCtrl.Hide(!exposed);
        }
    }
    /// <summary>
    /// An exposed state is held for blockExposeStateMinSustain seconds after the latest exposed
    /// report. E.g. exposed at t=0 blocks until 10; a hidden report at t=3 is only stored in
    /// lastExposed, and IsExposed applies it when read after t=10. A hidden state sets the block to
    /// now, so a later exposed report applies on the next frame's call.
    /// </summary>
    public void SetExposeState(bool isExposed)
    {
        if (Time.time > blockExposeStateTime)
        {
            SwitchExposeState(isExposed);
        }
        // 如果状态没变化，重置持久容忍时间，否则清除容忍时间
        if (isExposed == curExposed)
        {
            if (isExposed)
                blockExposeStateTime = Time.time + blockExposeStateMinSustain;
            else
                blockExposeStateTime = Time.time;
        }
        lastExposed = isExposed;
    }

    public void ForceSetExposeState(bool isExposed)
    {
        // Clearing the block lets the new state apply immediately, skipping any remaining sustain
        // window.
        blockExposeStateTime = 0;
        SetExposeState(isExposed);
    }
    public bool IsExposed
    {
        get
        {
            // Applies a pending state that SetExposeState had to defer because the sustain window
            // was still open.
            if (curExposed != lastExposed && Time.time > blockExposeStateTime)
            {
                SwitchExposeState(lastExposed);
            }
            return curExposed;
        }
    }
}
