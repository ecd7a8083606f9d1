/*
 * Holds the AI-side state of one computer-controlled tank and answers the questions its state
 * machine asks: which target it has, which point on that target is visible, whether the gun can
 * fire, and how to fire. The constructor caches per-tank parameters from config and AIParamMgr;
 * DoStart then builds the state machine, and ExecuteMachine steps it. Aiming shares one preference
 * order, aimPrefOrder, which RefreshAimPrefOrder reshuffles at random from the relative sides of
 * the two tanks. FindAimTargetPos, CheckAttackTargetState and CalcTargetDetail all walk the
 * target's aim points in that order, testing each with environment and tank-layer raycasts.
 * Fire2Target adds aim spread, computes a ballistic launch velocity, spawns the shell and, on a
 * confirmed tank hit, builds the hit payload passed to Proxy.Fire.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Dest.Math;
using XLua;

public class AITankEntity
{

	// 此对象的构造仅在创建坦克之后
	public AITankEntity(ObjectEntity_AITank tankEntity, AITankControl tankControl)
	{
		// Everything cached below is read once, so later changes to the entity's reload time,
		// bullet speed or behaviour level are not picked up.
		this.TankEntity = tankEntity;

		this.tankControl = tankControl;

		this.DonotTryDiscardTargetNextStateChange = false;

		this.TankApproximatelySize = CfgDataCollection.GetTankMiscCfgData().GetTankApproximatelySize(tankEntity.TankId);

		this.AITrans = tankControl.transform;

		// Starting the clock at construction means the first shot waits one full reload interval,
		// not zero.
		this.lastFireTime = Time.time;

		// The raw level is passed to AIParamMgr here; the BehaviourLevel property clamps values
		// below 1 to 1, but this lookup does not.
		int behaviourLevel = tankEntity.BehaviourLevel;
		this.SelectTargetDp = AIParamMgr.GetSelectTargetDp(behaviourLevel);
		this.FireDelayArea = AIParamMgr.GetAIFireDelayArea(behaviourLevel);
		this.FireDelayDis = AIParamMgr.GetAIFireDelayDis(behaviourLevel);
		this.UseBodyAimFac = AIParamMgr.GetUseBodyAimFac(behaviourLevel);

		this.fireInterval = tankEntity.ReloadInterval;
		this.bulletVelocity = tankEntity.BulletVelocity;

		this.FixedBraking = true;

	}

	// 操作坦克的底层接口
	public IAISteerControl SteerControl
	{
		get
		{
			return tankControl.SteerControl;
		}
	}

	public IAIMoveControl MoveControl
	{
		get
		{
			return tankControl.MoveControl;
		}
	}

	public IAITurretControl TurretControl
	{
		get
		{
			return tankControl.TurretControl;
		}
	}

	public IAIBarrelControl BarrelControl
	{
		get
		{
			return tankControl.BarrelControl;
		}
	}

	//主状态机
	public AITankStateMachine MajorStateMachine
	{
		get
		{
			return ss;
		}
		private set
		{
			ss = value;
		}
	}

	private AITankControl tankControl;

	private AITankStateMachine ss;

	private Transform st;

	//
	// AI基础属性
	//

	public Transform AITrans
	{
		get
		{
			return st;
		}
		private set
		{
			st = value;
		}
	}

	public AITankControl TankControl
	{
		get
		{
			return tankControl;
		}
	}
	//
	// 当然组的状态
	//

	private bool inCrowd;

	public bool InCrowd
	{
		get
		{
			return inCrowd;
		}
		set
		{
			// Every assignment of true refreshes LastInCrowdTime, even if the tank was already in
			// a crowd; assigning false leaves the last time as it was.
			inCrowd = value;
			if (inCrowd)
			{
				this.LastInCrowdTime = Time.time;
			}
		}
	}

	// 在各个组的情况
	private float su;

	public float LastInCrowdTime
	{
		get
		{
			return su;
		}
		private set
		{
			su = value;
		}
	}

	//
	// 简易形状
	//
	private Vector3 sv;

	public Vector3 TankApproximatelySize
	{
		get
		{
			return sv;
		}
		private set
		{
			sv = value;
		}
	}

	//
	// 跳过一个状态
	//
	public List<AITankStateType> IgnoreStateList = new List<AITankStateType>();

	//
	// 防止在状态转换的帧时，频繁试图改变目标，
	// 设置此字段之后，可以防止前期状态下的目标被改变，
	// 直到状态切换，此字段设置为false
	//
	private bool sw;

	public bool DonotTryDiscardTargetNextStateChange
	{
		get
		{
			return sw;
		}
		set
		{
			sw = value;
		}
	}

	//
	// 攻击目标的选择区域，这个参数基于朝攻击目标开的第一炮的误差范围
	//
	private float sx;

	public float SelectTargetDp
	{
		get
		{
			return sx;
		}
		private set
		{
			sx = value;
		}
	}

	private AIFireDelayArea sy;

	public AIFireDelayArea FireDelayArea
	{
		get
		{
			return sy;
		}
		private set
		{
			sy = value;
		}
	}

	private float sz;

	public float FireDelayDis
	{
		get
		{
			return sz;
		}
		private set
		{
			sz = value;
		}
	}

	//
	// 用于帮助目标发现炮塔或车身暴露火炮的能力， 范围0 - 1,此字段越小，炮塔暴露的概率越大。
	//
	private float ta;

	public float UseBodyAimFac
	{
		get
		{
			return ta;
		}
		private set
		{
			ta = value;
		}
	}
	//
	// AI坦克的简单自信能力
	//
	public int BehaviourLevel
	{
		get
		{
			int behaviourLevel = this.tankControl.TankEntity.BehaviourLevel;
			// Levels of 0 or below are reported as 1.
			return (behaviourLevel < 1) ? 1 : behaviourLevel;
		}
	}

	public bool EnableLog
	{
		get
		{
			// Returns false instead of throwing when no control component is attached.
			return tankControl != null && tankControl.enableLog;
		}
	}

	// 瞄准点数量
	private const int AIM_CNT = 7;

	// 方位数量
	private const int AIM_SIDE = 4;

	// 射击偏好优先级
	private int[] aimPrefOrder = new int[] { 0, 1, 2, 3, 4, 5, 6 };

	// 刷新偏好优先级的时间
	private float nextRefreshAimPrefOrderTime = 0;

	// 炮塔方向相对靶车的侧面概率
	// 前，左，右，后
	static float[][] BodyAimProb = new float[AIM_CNT][] {
		new float[AIM_SIDE] { 40, 40, 40, 40 },
		new float[AIM_SIDE] { 20, 20, 10, 10 },
		new float[AIM_SIDE] { 20, 10, 20, 10 },
		new float[AIM_SIDE] { 10, 20, 10, 20 },
		new float[AIM_SIDE] { 10, 10, 20, 20 },
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 0, 0, 0, 0 }
	};

	// 车体方向相对靶车的侧面概率
	// 前，左，右，后
	static float[][] TurretAimProb = new float[AIM_CNT][] {
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 0, 0, 0, 0 },
		new float[AIM_SIDE] { 30, 20, 20, 10 },
		new float[AIM_SIDE] { 10, 20, 20, 30 }
	};

	// 偏好计算时所使用的概率
	static float[][] PureBodyAimProb = new float[AIM_CNT][] {
		new float[AIM_SIDE] { 40, 40, 40, 40 },
		new float[AIM_SIDE] { 20, 20, 10, 10 },
		new float[AIM_SIDE] { 20, 10, 20, 10 },
		new float[AIM_SIDE] { 10, 20, 10, 20 },
		new float[AIM_SIDE] { 10, 10, 20, 20 },
		new float[AIM_SIDE] { 10, 10, 10, 10 },
		new float[AIM_SIDE] { 10, 10, 10, 10 }
	};

	// 炮塔刷新间隔
	private static Vector2 RefreshAimInterval = new Vector2(4f, 8f);

	public struct AimInfoStruct
	{
		public int index;
		public float prob;
	}

	// 打击概率排序辅助结构
	private AimInfoStruct[] aimPrefSortInfo = new AimInfoStruct[AIM_CNT]{
		new AimInfoStruct(),
		new AimInfoStruct(),
		new AimInfoStruct(),
		new AimInfoStruct(),
		new AimInfoStruct(),
		new AimInfoStruct(),
		new AimInfoStruct()
	};

	// 打击概率排序比较
	static Comparison<AimInfoStruct> cmpAimProb = delegate (AimInfoStruct x, AimInfoStruct y)
	{
		// Sorts by descending prob; nearly equal probs fall back to ascending index, so the order
		// stays deterministic for ties such as two zero weights.
		if (Mathf.Approximately(x.prob, y.prob))
		{
			return x.index - y.index;
		}
		return y.prob - x.prob > 0 ? 1 : -1;
	};

	// 计算目标瞄准的优先级
	private void RefreshAimPrefOrder()
	{
		// Throttles the reshuffle; between refreshes every caller keeps reusing the last order.
		if (Time.time < nextRefreshAimPrefOrderTime)
		{
			return;
		}

		try
		{
			// Returning here leaves nextRefreshAimPrefOrderTime unchanged, so the next call with a
			// target refreshes at once.
			if (this.AttackTargetEntity == null)
			{
				return;
			}

			// 获取AI的相对坐标
			Transform mainBody = AttackTargetEntity.Boot.TankHierarchy.ModelRoot;
			Vector3 myBarrel = this.tankControl.Barrel.position;
			// Side of our barrel as seen from the target's hull: 0 front, 1 left, 2 right, 3 back,
			// matching the table columns.
			int mySide = CalcRelativeSide(mainBody, myBarrel);

			if (this.AttackTargetEntity.Proxy.TankFeature == TankFeature.Stiffly)
			{
				// 坦克为固定结构，仅提供整体概率
				// 计算各个瞄准点的概率
				for (int i = 0; i < aimPrefSortInfo.Length; i++)
				{
					// Each point draws a random score in [0, weight), so a heavier point is
					// likelier, but not certain, to sort first; weight 0 always scores 0.
					aimPrefSortInfo[i].index = i;

					// 车身开炮的概率
					float p = PureBodyAimProb[i][mySide];

					// 结算概率范围
					aimPrefSortInfo[i].prob = UnityEngine.Random.Range(0f, p);
				}
			}
			else
			{
				// 获取被击坦克炮塔的相对坐标
				Transform mySportTurret = this.AttackTargetEntity.Boot.TankHierarchy.Turret;
				// For a tank with a separate turret, rows 0 to 4 take their weight from the hull
				// side and rows 5 and 6 from the turret side. Example: barrel in front of the hull
				// (0) and behind the turret (3) gives point 0 weight 40, point 5 weight 10 and
				// point 6 weight 30.
				int targetTurretSide = CalcRelativeSide(mySportTurret, myBarrel);

				// 计算各个瞄准点的概率
				for (int i = 0; i < aimPrefSortInfo.Length; i++)
				{
					aimPrefSortInfo[i].index = i;

					// 车身开炮的概率
					float bodyProb = BodyAimProb[i][mySide] + TurretAimProb[i][targetTurretSide];

					// 结算概率范围
					aimPrefSortInfo[i].prob = UnityEngine.Random.Range(0f, bodyProb);
				}
			}

			// 按照概率排序排序
			System.Array.Sort(aimPrefSortInfo, cmpAimProb);

			// Copies the sorted indices into aimPrefOrder, then schedules the next reshuffle 4 to
			// 8 seconds ahead.
			for (int i = 0; i < aimPrefSortInfo.Length; i++)
			{
				aimPrefOrder[i] = aimPrefSortInfo[i].index;
			}

			// 计算炮塔刷新间隔
			nextRefreshAimPrefOrderTime = Time.time +
										 UnityEngine.Random.Range(RefreshAimInterval.x, RefreshAimInterval.y);
		}
		catch (Exception ex)
		{
			// Any exception only logs its stack trace; aimPrefOrder then keeps whatever order it
			// had.
			Debug.LogError(ex.StackTrace);
		}
	}

	// 计算相对方位
	private int CalcRelativeSide(Transform trans, Vector3 pos)
	{
		// Splits the space around trans into four sectors by angle from its forward: under 45
		// degrees is front, over 135 is back, and everything else is left or right by the sign of
		// the dot with trans.right.
		int side = 0;
		Vector3 relativeDir = pos - trans.position;

		// A point exactly abeam (dot 0) goes to the else branch, where its 90-degree angle is not
		// over 135, so it lands in 1 or 2; a point straight to the right gives 2.
		if (Vector3.Dot(trans.forward, relativeDir) > 0)
		{
			if (Vector3.Angle(trans.forward, relativeDir) < 45)
			{
				side = 0; // 前方
			}
			else if (Vector3.Dot(trans.right, relativeDir) > 0)
			{
				side = 2; // 右前方
			}
			else
			{
				side = 1; // 左前方
			}
		}
		else
		{
			if (Vector3.Angle(trans.forward, relativeDir) > 135)
			{
				side = 3;// 后方
			}
			else if (Vector3.Dot(trans.right, relativeDir) > 0)
			{
				side = 2; // 右后方
			}
			else
			{
				side = 1; // 左后方
			}
		}

		return side;
	}

	//
	// 目标瞄准点的查询
	//
	private Transform _attackTarget;

	public Transform AttackTarget
	{
		get
		{
			return _attackTarget;
		}
	}

	public Vector3 AttackTargetPositionBeforeExposed = Vector3.zero;

	private ObjectEntity _attackTargetEntity;

	public ObjectEntity AttackTargetEntity
	{
		get
		{
			return _attackTargetEntity;
		}
		private set
		{
			// The flag is raised only on a change from no target to a target; switching between
			// two targets or clearing one leaves it as it was.
			if (_attackTargetEntity == null && value != null)
			{
				DonotTryDiscardTargetNextStateChange = true;
			}
			_attackTargetEntity = value;
			if (_attackTargetEntity == null)
			{
				_attackTarget = null;
			}
			else
			{
				_attackTarget = _attackTargetEntity.EntityTrans;
			}
		}
	}

	public bool HasTarget
	{
		get
		{
			// A target counts only while its entity is set, its proxy is alive and its transform
			// is known.
			if (AttackTargetEntity == null ||
				!AttackTargetEntity.Proxy.IsAlive ||
				_attackTarget == null)
			{
				return false;
			}
			return true;
		}
	}

	// 基于位置信息查找瞄准点
	public Vector3 FindAimTargetPos(out Transform aimTrans)
	{
		// Returns Vector3.zero with a null aimTrans when there is no target; otherwise it always
		// returns some point, falling back to the target's root position.
		aimTrans = null;
		if (!HasTarget)
		{
			return Vector3.zero;
		}

		AimArea aimArea = AttackTargetEntity.AimArea;

		bool aimSuccess = false;
		Vector3 aimPos = Vector3.zero;

		if (aimArea != null)
		{
			RefreshAimPrefOrder();

			Vector3 barrelPos = tankControl.Barrel.position;
			int envLayerMask = (int)LayerMgr.LayerMask_Environment;
			int tankLayerMask = (int)LayerMgr.LayerMask_Tank;
			Transform[] aimTargets = aimArea.AimTarget;

			// Indices beyond the target's aim-point count are skipped, so a target with fewer than
			// seven points uses only those it has.
			for (int i = 0; i < aimPrefOrder.Length; i++)
			{
				int prefOrderIdx = aimPrefOrder[i];
				if (prefOrderIdx < 0 || prefOrderIdx >= aimTargets.Length)
				{
					continue;
				}

				Vector3 aimTest = aimTargets[prefOrderIdx].position;
				Vector3 dir2AimTest = aimTest - barrelPos;

				// 角度范围计算。刚好能到达【当前仰角】可接受的范围最
				if (!this.IsPointInVertAngle(dir2AimTest))
				{
					continue;
				}

				// 障碍物测试
				RaycastHit raycastHit;
				float maxDis = (aimTest - barrelPos).magnitude;

				// The environment ray is cut at the aim point, so scenery behind the point does
				// not reject it.
				if (Physics.Raycast(barrelPos, dir2AimTest, maxDis, envLayerMask))
				{
					continue;
				}

				// 坐标点是否能找到目标
				maxDis = float.MaxValue;

				if (Physics.Raycast(barrelPos, dir2AimTest, out raycastHit, maxDis, tankLayerMask))
				{
					// The unlimited tank-layer ray must hit the target itself first; a point
					// hidden behind another tank is rejected.
					if (raycastHit.transform.root == AttackTarget.root)
					{
						aimSuccess = true;

						aimPos = aimTest;
						aimTrans = aimTargets[prefOrderIdx];
						break;
					}
				}
			}
		}

		if (!aimSuccess)
		{
			// Reached when no aim point passes every test, or when the target has no AimArea.
			aimPos = AttackTarget.position;
			aimTrans = AttackTarget; // 瞄准整体
		}

		return aimPos;
	}

	// 检查目标方向，是否在坦克能瞄准部分
	private bool IsPointInVertAngle(Vector3 dir2Target)
	{
		// Compares angles from world up, so a larger angle means pointing lower. Example: forward
		// is level (90) and the target direction is 10 degrees above it (80), so diff 10 must be
		// below the absolute value of BarrelTiltMin.
		bool ret = false;

		// 目标方向相对于世界坐标上垂直方向的夹角
		float vertTargetAngle = Vector3.Angle(Vector3.up, dir2Target);

		// 炮口的竖直角度
		float vertBarrelAngle = Vector3.Angle(Vector3.up, tankControl.transform.forward);

		float diff = Mathf.Abs(vertBarrelAngle - vertTargetAngle);

		if (vertBarrelAngle > vertTargetAngle)
		{
			// 炮管需要向坦克车身坐标底部运动
			if (diff < Mathf.Abs(TankEntity.BarrelTiltMin))
			{
				ret = true;
			}
		}
		else
		{
			// 炮管需要向坦克车身坐标顶部运动
			if (diff < Mathf.Abs(TankEntity.BarrelTiltMax))
			{
				ret = true;
			}
		}

		return ret;
	}

	//
	// 代表坦克实体
	//
	private ObjectEntity_AITank tb;

	public ObjectEntity_AITank TankEntity
	{
		get
		{
			return tb;
		}
		private set
		{
			tb = value;
		}
	}

	// 更新状态机，外部使用
	public void ExecuteMachine()
	{
		// DoStart must run first; before it MajorStateMachine is null.
		this.MajorStateMachine.ExcuteMachine();
	}

	// 射线动作的layer mask
	public int GetDebugLayer()
	{
		return (int)LayerMgr.LayerMask_Terrain;
	}

	// 基于外部目标的选择索敌，外部使用
	public void SetAttackTarget(ObjectEntity target)
	{
		// Goes through the property setter, so the target transform and the discard flag update
		// with it.
		this.AttackTargetEntity = target;
	}

	// 【基础状态】检查攻击目标是否存在遮挡，这里不检查可攻击目标是否超出转向范围，外部使用
	public AIAttackTargetState CheckAttackTargetState()
	{
		// Unlike FindAimTargetPos, this does not refresh the order or check vertical angles; it
		// reuses the last aimPrefOrder.
		if (!HasTarget)
		{
			return AIAttackTargetState.None;
		}

		Vector3 barrelPos = this.tankControl.Barrel.position;
		Vector3 targetPos = this.AttackTarget.position;
		Vector3 dir2Target = targetPos - barrelPos;

		AimArea aimArea = this.AttackTargetEntity.AimArea;

		// Without an AimArea the only candidate is the target root, at index 0, so order entries 1
		// to 6 are skipped.
		Transform[] aimTargets = aimArea != null ? aimArea.AimTarget : new Transform[] { this.AttackTarget };

		int evtLayerMask = (int)LayerMgr.LayerMask_Environment;
		int tankLayerMask = (int)LayerMgr.LayerMask_Tank;
		RaycastHit raycastHit;

		// 目标状态默认为遮挡
		AIAttackTargetState state = AIAttackTargetState.Obstructed;

		for (int i = 0; i < aimPrefOrder.Length; i++)
		{
			int prefOrderIdx = aimPrefOrder[i];

			if (prefOrderIdx < 0 || prefOrderIdx >= aimTargets.Length)
			{
				continue;
			}

			targetPos = aimTargets[prefOrderIdx].position;
			dir2Target = targetPos - barrelPos;
			float dis2Target = (targetPos - barrelPos).magnitude;
			if (Physics.Raycast(barrelPos, dir2Target, dis2Target, evtLayerMask))
			{
				continue;
			}
			dis2Target = float.MaxValue;
			// A point passes if this ray hits no tank at all or hits the target first.
			if (Physics.Raycast(barrelPos, dir2Target, out raycastHit, dis2Target, tankLayerMask))
			{
				if (raycastHit.transform.root != AttackTarget.root)
				{
					continue;
				}
			}
			// One clear point is enough to report CanAttack; otherwise the result stays
			// Obstructed.
			state = AIAttackTargetState.CanAttack;
			break;
		}

		return state;
	}

	//
	// 用于外部状态获取目标基本情况，外部使用。
	//
	public void CalcTargetDetail(AIAttackTargetStatus targetStatus)
	{
		// Resets every output first, so a caller reusing the same status object never sees stale
		// values when there is no target.
		targetStatus.hasTarget = false;
		targetStatus.isTargetExplosed = false;
		targetStatus.canCastTarget = false;
		targetStatus.dis2Target = -1f;

		if (!HasTarget)
		{
			return;
		}

		targetStatus.hasTarget = true;
		targetStatus.isTargetExplosed = this.AttackTargetEntity.IsExposed;

		Vector3 barrelPos = this.tankControl.Barrel.position;
		Vector3 attackPos = this.AttackTarget.position;
		Vector3 dir2Target = attackPos - barrelPos;

		targetStatus.dis2Target = dir2Target.magnitude;

		int envLayer = (int)LayerMgr.LayerMask_Environment;

		AimArea aimArea = this.AttackTargetEntity.AimArea;

		// Same candidate list as CheckAttackTargetState: the AimArea points, or the target root
		// alone.
		Transform[] aimTargets = aimArea != null ? aimArea.AimTarget : new Transform[] { this.AttackTarget };

		int anyCollLayer = (int)LayerMgr.LayerMask_Tank;

		RaycastHit collInfo;

		for (int i = 0; i < aimPrefOrder.Length; i++)
		{
			int prefOrderIdx = aimPrefOrder[i];

			if (prefOrderIdx < 0 || prefOrderIdx >= aimTargets.Length)
			{
				continue;
			}

			attackPos = aimTargets[prefOrderIdx].position;
			dir2Target = attackPos - barrelPos;

			// 角度范围计算。刚好能到达【当前仰角】可接受的范围最
			if (!this.IsPointInVertAngle(dir2Target))
			{
				continue;
			}

			// dis2Target is overwritten for each point that passes the angle test, so after the
			// loop it holds the distance to the last such point, or to the target root if none
			// passed.
			targetStatus.dis2Target = dir2Target.magnitude;

			// 能否击中目标，先检查环境存在
			if (!Physics.Raycast(barrelPos, dir2Target, targetStatus.dis2Target, envLayer))
			{

				// This tank-layer ray stops at the point; a hit on the target, or on an object
				// tagged CanBeDestroyed, still counts as castable.
				if (Physics.Raycast(barrelPos, dir2Target, out collInfo, targetStatus.dis2Target, anyCollLayer))
				{
					if (collInfo.transform.root == this.AttackTarget.root)
					{
						targetStatus.canCastTarget = true;
					}
					else if (collInfo.transform.gameObject.CompareTag("CanBeDestroyed"))
					{
						targetStatus.canCastTarget = true;
					}
				}
				else
				{
					// No tank between barrel and point also counts as castable.
					targetStatus.canCastTarget = true;
				}
			}

			if (targetStatus.canCastTarget)
			{
				break;
			}
		}
	}

	//
	// 火炮位置
	//
	public Vector3 FirePosition
	{
		get
		{
			return tankControl.Barrel.position;
		}
	}

	// 是否可以开火
	public bool IsFireCoolingFinished()
	{
		// Strictly greater: with a 3-second interval and a shot at 10, firing becomes possible
		// just after 13.
		if (Time.time - lastFireTime > this.fireInterval)
		{
			return true;
		}
		return false;
	}

	// 上次开火时间
	private float lastFireTime;

	// 开火间隔时间
	private float fireInterval;

	// 炮弹速度
	private float bulletVelocity;

	// 快速排除自己
	public static bool FireRaycast(
		Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
		float maxDistance, int layerMask, Transform ignore
	)
	{
		// Casts repeatedly, stepping 0.1 past each hit on ignore's hierarchy, until it hits
		// something else or nothing.
		bool hitTarget = false;

		while (true)
		{
			if (Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask))
			{
				Transform t = hitInfo.transform.root;
				if (t == ignore)
				{
					origin = hitInfo.point + direction.normalized * 0.1f;
					// maxDistance shrinks by each skipped segment so the ray does not reach
					// further than asked; with float.MaxValue it stays effectively unlimited.
					maxDistance -= hitInfo.distance;
				}
				else
				{
					hitTarget = true;
					break;
				}
			}
			else
			{
				hitTarget = false;
				break;
			}
		}

		return hitTarget;
	}

	public bool CanCastTarget(out float disToHitPoint)
	{
		// Tests the barrel's current forward, not the aim point, so it answers whether a shot
		// fired now would strike an enemy.
		disToHitPoint = 0f;

		if (AttackTarget == null)
		{
			return false;
		}

		Vector3 firePos = FirePosition;
		RaycastHit hitInfo;
		int layerMask = (int)LayerMgr.LayerMask_Tank;

		Vector3 forward = tankControl.Barrel.forward;

		// 根据下一炮将要发射的角度，快速射线检测自己是否可以瞄准目标
		if (FireRaycast(firePos, forward, out hitInfo, float.MaxValue, layerMask, this.AITrans.root))
		{
			Transform root = hitInfo.transform.root;
			if (root != AITrans.root)
			{
				// Only a root carrying EntityBooter whose entity IsEnemy accepts is treated as a
				// target; scenery, allies and dead tanks return false.
				EntityBooter booter = root.GetComponent<EntityBooter>();
				if (booter != null)
				{
					if (IsEnemy(booter.Entity))
					{
						float dis2HitPos = (hitInfo.point - firePos).magnitude;

						// The distance is written out as soon as an enemy is found, even if the
						// environment test below then returns false.
						disToHitPoint = dis2HitPos; // 将此射线的长度返回给外部

						// 如果发射方向能打击到目标，还要看环境中有没有障碍物
						int envLayerMask = (int)LayerMgr.LayerMask_Environment;
						RaycastHit hitEvnPoint;
						if (Physics.Raycast(firePos, forward, out hitEvnPoint,
											dis2HitPos, envLayerMask))
						{
							// 目标被环境障碍物掩盖，如果是可破坏的障碍物，则仍视为可打击
							if (hitEvnPoint.collider.gameObject.CompareTag("CanBeDestroyed"))
							{
								return true;
							}
						}
						else
						{
							// Nothing in the environment before the enemy: clear shot.
							return true;
						}

					}
				}
			}
		}

		return false;
	}


	// 外部接口，用于开火
	public void Fire2Target(float disToHitPoint)
	{
		// The cooldown restarts even when there is no target and nothing is fired.
		lastFireTime = Time.time;
		if (AttackTarget == null)
		{
			return;
		}

		Vector3 firePos = FirePosition;
		RaycastHit hitInfo;

		Dictionary<byte, object> hitContent = null;
		Transform collider = null;
		Vector3 colliderPoint = Vector3.zero;

		int layerMask = (int)LayerMgr.LayerMask_Tank;
		Vector3 forward = tankControl.Barrel.forward;

		bool haveHitTargetPoint = false;

		Vector3 hitTargetPoint = Vector3.zero;

		Vector3 firingDir = forward;
		// Default aim point: disToHitPoint along the barrel, so without TankConsole the shot goes
		// straight down the barrel.
		Vector3 fireHitPoint = firePos + forward * disToHitPoint;

		// 半径圆模型偏移
		var fireDelayArea = this.FireDelayArea;
		float disPercent = UnityEngine.Random.Range(fireDelayArea.min, fireDelayArea.max);
		// The spread factor grows with distance until it reaches FireDelayDis and then stays
		// fixed; Mathf.Min then caps the result at BaseTPM.
		float delayDis = TankEntity.MaxTPM * Mathf.Exp(disPercent / fireDelayArea.max * Mathf.Min(disToHitPoint / FireDelayDis, 1.0f));
		delayDis = Mathf.Min(delayDis, TankEntity.BaseTPM);

		if (MonoSingleton<TankConsole>.Exist())
		{
			// From here the value is inverted and used as the largest offset per unit of range.
			delayDis = 1f / delayDis;

			var curve = MonoSingleton<TankConsole>.Inst.FireControlSystem.Curve;

			// Example: an inverted value of 0.02 and a 100-unit shot allow an offset of at most 2
			// units.
			var maxDis = delayDis * disToHitPoint;
			var percent = UnityEngine.Random.value;
			// The curve value divided by 3 sets how much of that allowance is used, and the next
			// line keeps it no larger than maxDis.
			var dis = (curve.Evaluate(percent) / 3f) * maxDis;
			var disOuter = (dis > maxDis) ? (maxDis) : (dis);

			// The integer overload returns whole degrees 0 to 359, placing the offset on a circle
			// around the barrel axis.
			var degree = UnityEngine.Random.Range(0, 360);
			var offsetX = disOuter * Mathf.Cos(degree * Mathf.Deg2Rad);
			var offsetY = disOuter * Mathf.Sin(degree * Mathf.Deg2Rad);
			var offsetZ = disToHitPoint;
			// The offset is in barrel-local X and Y at depth disToHitPoint, so the spread is
			// perpendicular to the barrel.
			fireHitPoint = tankControl.Barrel.TransformPoint(offsetX, offsetY, offsetZ);
		}

		firingDir = (fireHitPoint - firePos).normalized;

		Vector3 bulletVer = new Vector3();

		bool hit = false;

		// Our own colliders are skipped; any other tank-layer hit is the candidate impact point.
		if (FireRaycast(firePos, firingDir, out hitInfo, float.MaxValue, layerMask, AITrans.root))
		{
			hit = true;
			hitTargetPoint = hitInfo.point;

			RaycastHit hitEvnPoint;
			Vector3 disVer = hitInfo.point - firePos;
			float disToHitPoint2 = disVer.magnitude;
			int envLayerMask = (int)LayerMgr.LayerMask_Environment;
			// Only a line of fire with no environment in the way leads to the hit payload; a
			// blocked shot is still fired toward the point below.
			if (!Physics.Raycast(firePos, firingDir, out hitEvnPoint,
									disToHitPoint2, envLayerMask))
			{
				Transform root = hitInfo.transform.root;
				if (root != AITrans.root)
				{
					EntityBooter booter = root.GetComponent<EntityBooter>();
					collider = root;
					colliderPoint = hitInfo.point;

					PhotonTank targetTank = (booter != null) ? booter.Entity.Proxy : null;

					// After game over the shell is still fired but no hit payload is built.
					if (BattlefieldMgr.IsGameOver)
					{
						targetTank = null;
					}

					float flyTime = 0f;
					// The ballistic velocity and the flight time used for the lead check come from
					// the same solve.
					bulletVer = CalcCurveForce(firePos, hitTargetPoint, forward, out flyTime);

					haveHitTargetPoint = true;
					if (targetTank != null)
					{
						// 对移动目标进行射线修正
						Vector3 targetSpatialVelocity = targetTank.SmoothMoveVelocity;
						// For a target moving faster than the 0.2 threshold in squared speed, the
						// ray is shifted back by the distance it covers during flight; if that ray
						// misses the same transform, the hit is dropped.
						if (targetSpatialVelocity.sqrMagnitude > 0.2f)
						{
							Vector3 posOffset = targetTank.SmoothMoveVelocity * flyTime;
							Vector3 firePosCorrect = firePos - posOffset;
							Vector3 hitPointCorrect = hitInfo.point - posOffset;

							RaycastHit[] posOffsetRaycasts = Physics.RaycastAll(firePosCorrect, hitPointCorrect - firePosCorrect, float.MaxValue, layerMask);

							bool posIsHit = false;

							if (posOffsetRaycasts != null && posOffsetRaycasts.Length > 0)
							{
								for (int i = 0; i < posOffsetRaycasts.Length; i++)
								{
									var ihit = posOffsetRaycasts[i];
									if (ihit.transform == hitInfo.transform)
									{
										posIsHit = true;
										break;
									}
								}
							}

							if (!posIsHit)
							{
								targetTank = null;
							}
						}
					}

					if (targetTank != null)
					{
						// The cast assumes the struck collider is a BoxCollider; any other
						// collider type throws InvalidCastException here.
						BoxCollider myCollider = (BoxCollider)hitInfo.collider;
						byte targetSide = (byte)MathUtil.CalcPointInBoxWhichSide(myCollider, colliderPoint, true);
						Vector3 otherPos = hitInfo.collider.transform.position;
						Line3 line = new Line3(firePos, (colliderPoint - firePos).normalized);
						float targetDis = line.DistanceTo(otherPos);
						float targetAngle = Vector3.Angle(hitInfo.normal, firePos - hitInfo.point);
						var cfg = CfgDataCollection.GetTankFixedAttrCfgData().GetTankFixedAttr(targetTank.TankId);
						int playerCrit = cfg.Crit;
						int hitWhat = GetHitWhat(hitInfo.collider.name);
						// GetHitWhat gives 1 for MainGun and 2 for Body, and the AND keeps that
						// bit only if the target's Crit has it. Example: Crit 3 and a Body hit
						// give 2, Crit 1 gives 0.
						int actCrit = playerCrit & hitWhat;
						hitContent = new Dictionary<byte, object>(20)
{
	{(byte)PhotonEventContent.TargetNo, targetTank.ActorNr},
	{(byte)PhotonEventContent.AttackerPos, this.AITrans.position},
	{(byte)PhotonEventContent.AttackerRot, this.AITrans.rotation},
	{(byte)PhotonEventContent.TargetPos, targetTank.TankPosition},
	{(byte)PhotonEventContent.TargetRot, targetTank.TankRotation},
	{(byte)PhotonEventContent.DelayTimeStamp, PhotonNetwork.ServerTimestamp},
	{(byte)PhotonEventContent.TimeDelta, 0f},
	{(byte)PhotonEventContent.FlyTime, flyTime},
	{(byte)PhotonEventContent.TargetSide, targetSide},
	{(byte)PhotonEventContent.Crit, actCrit},
	{(byte)PhotonEventContent.IncidentAngle, targetAngle},
	{(byte)PhotonEventContent.TargetDis, targetDis}
};
					}

				}
			}
		}

		// A tank was hit but the environment blocked it, so the shell still flies on a ballistic
		// arc to that point.
		if (hit && !haveHitTargetPoint)
		{
			float flyTime = 0f;
			bulletVer = CalcCurveForce(firePos, hitTargetPoint, forward, out flyTime);

			haveHitTargetPoint = true;
		}

		// No tank hit at all: a straight launch along the spread direction at bullet speed.
		if (!haveHitTargetPoint)
		{
			bulletVer = firingDir * bulletVelocity;
		}

		Quaternion fireRot = tankControl.Barrel.rotation;
		List<Collider> tankCollider = new List<Collider>();
		AITrans.GetComponentsInChildren(tankCollider);

		var cannonball = CannonBallForce.CreateCannon(firePos, fireRot);
		// The fourth argument tells the shell whether a hit payload exists, which is true only
		// when every check above passed.
		cannonball.Init(TankEntity.Proxy.Camp, tankCollider, firePos, hitContent != null, collider, colliderPoint, false);
		cannonball.Rigidbody.AddForce(bulletVer, ForceMode.VelocityChange);

		// 动态生成开火特效 MuzzleFire
		MonoSingletonAC<EffectMgr>.Inst.MakeSparkyMuzzleFire(
				TankEntity.Proxy.BarrelCaliber,
				tankControl.BarrelOut.position,
				tankControl.BarrelOut.rotation);

		// Mirror proxies only show the shell and effect locally; only a non-mirror tank calls Fire
		// with the payload.
		if (!TankEntity.Proxy.IsMirror)
		{
			// 加载子弹 Cannon,通知ai开火
			TankEntity.Proxy.Fire(firePos, fireRot, bulletVer, hitContent);
		}

		if (OnFireEvent != null)
		{
			OnFireEvent();
		}
	}

	/// <summary>
	/// Calls to this method are compiled only when the Log_Fire_Info symbol is defined.
	/// </summary>
	[System.Diagnostics.Conditional("Log_Fire_Info")]
	private static void Log(string msg)
	{
		Debug.LogWarning(" =============== [AI开火] " + Time.time + "  msg =" + msg);
	}

	public static int GetHitWhat(string whatName)
	{
		if (string.IsNullOrEmpty(whatName))
			return 0;

		// Prefix match with ordinal comparison, so "Body_Front" gives 2 while "body" gives 0.
		if (whatName.StartsWith("MainGun", System.StringComparison.Ordinal))
			return 1;

		if (whatName.StartsWith("Body", System.StringComparison.Ordinal))
			return 2;

		return 0;
	}

	// 计算弹道曲线所需的初速度
	private Vector3 CalcCurveForce(Vector3 startPoint, Vector3 targetPoint, Vector3 defaultForward, out float flyTime)
	{
		// The helper transform is created lazily, hidden from the hierarchy, reused for every
		// shot, and destroyed in DoDestroy.
		if (curveCalc == null)
		{
			curveCalc = new GameObject("CurveCalc").transform;
			curveCalc.gameObject.hideFlags = HideFlags.HideInHierarchy;
			curveCalc.localScale = Vector3.one;
		}

		curveCalc.position = startPoint;

		// Yaws the helper toward the target at launch height, so in its local frame z is the
		// horizontal range and y the height difference.
		Vector3 targetFlatPos = new Vector3(targetPoint.x, startPoint.y, targetPoint.z);
		curveCalc.rotation = Quaternion.LookRotation(targetFlatPos - startPoint);

		Vector3 localTarget = curveCalc.InverseTransformPoint(targetPoint);

		float angle = 0f;
		flyTime = 0f;
		// Projectile returns the launch angle in radians, converted below with Rad2Deg, together
		// with the flight time.
		angle = TankFireControlSystem.Projectile(
			bulletVelocity,
			new Vector2(localTarget.z, localTarget.y),
			out flyTime
		);

		bool normal = true;
		// When no solution comes back (NaN), flight time becomes flat range over bullet speed and
		// the caller's forward is used instead of an arc.
		if (float.IsNaN(angle) || float.IsNaN(flyTime))
		{
			angle = 0f;
			flyTime = (targetFlatPos - startPoint).magnitude / bulletVelocity;
			normal = false;
		}

		// A negative rotation about local X tilts forward upward, raising the helper's nose by the
		// launch angle.
		curveCalc.Rotate(
			-angle * Mathf.Rad2Deg,
			0,
			0,
			Space.Self
		);

		// curveCalc.forward已经进行单位化
		return normal ?
				curveCalc.forward.normalized * bulletVelocity :
				defaultForward * bulletVelocity;
	}

	private Transform curveCalc;

	public float SqrDistanceToTarget()
	{
		// Reports float.MaxValue when either transform is missing, so callers treat it as
		// infinitely far.
		if (AttackTarget == null || AITrans == null)
		{
			return float.MaxValue;
		}
		float sqrDis = (AttackTarget.position - AITrans.position).sqrMagnitude;
		return sqrDis;
	}

	public bool IsEnemy(ObjectEntity targetObject)
	{
		if (targetObject == null)
		{
			return false;
		}
		else if (!targetObject.Proxy.IsAlive)
		{
			return false;
		}

		// An entity is never its own enemy.
		if (targetObject == TankEntity)
			return false;

		// 相同阵营并且不是默认阵营
		if (targetObject.Proxy.Camp == TankEntity.Proxy.Camp && targetObject.Proxy.Camp != Camp.NoCamp)
		{
			return false;
		}

		return true;
	}

	public static float CalcTargetWeight(AITankEntity aiEntity, ObjectEntity targetObject)
	{
		Vector3 fromPos = aiEntity.AITrans.position;
		Vector3 toPos = targetObject.EntityTrans.position;
		Vector3 dir = toPos - fromPos;

		float dis2Target = dir.magnitude;

		// 输出伤害最低的目标，优先级提高 [1, 2]
		float levelFactor = 1f - targetObject.Proxy.HPProgress + 1f;
		// Lower HP raises the factor: HPProgress 0.3 gives 1.7, full HP gives 1.
		levelFactor = Mathf.Clamp(levelFactor, 1f, 2f);

		// 视野中心偏移优先级 [1, 2]
		float aimFactor = (300 - dis2Target) / 300f + 1f;
		// Nearer is better: 150 units gives 1.5, 300 or more gives 1, 0 gives 2.
		aimFactor = Mathf.Clamp(aimFactor, 1f, 2f);

		float blockFactor = 2;

		// 射线检测，检测场景是否有障碍,可考虑使用射线检测遍历
		int envLayerMask = (int)LayerMgr.LayerMask_Environment;
		RaycastHit raycastHit;
		// A clear line of sight doubles the weight compared with a blocked one.
		if (Physics.Raycast(fromPos, dir, out raycastHit, dis2Target, envLayerMask))
		{
			blockFactor = 1;
		}

		float starFactor = 1f;
		if(MonoSingleton<GameRoomMgr>.Exist() && MonoSingleton<GameRoomMgr>.Inst.GameMode == GameMode.Rob_3v3)
        {
			// Only in Rob_3v3 do stars matter: 0 stars give 1, 2 stars give 2.
			starFactor = (targetObject.Proxy.Star + 2) * 0.5f;
        }

		// Example: factors 1.7, 1.5, 2 and 1 give a weight of 5.1; larger weights mean a more
		// attractive target.
		float weight = levelFactor * aimFactor * blockFactor * starFactor;

		return weight;
	}

	// 找一个需要帮助的坦克，以便向其开炮
	public ObjectEntity FindNeedSupportTeammate()
	{
		// Picks the lowest absolute HP, not ratio; the first in the list wins ties; null if none.
		// Camp.NoCamp counts as the same camp here, though IsEnemy treats NoCamp tanks as
		// enemies.
		var tanks = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;

		int n = tanks.Count;

		ObjectEntity target = null;

		float minHP = float.MaxValue;

		for (int i = 0; i < tanks.Count; i++)
		{
			var unTank = tanks[i];

			if (unTank == TankEntity)
			{
				continue;
			}

			if (unTank.Proxy.Camp != TankEntity.Proxy.Camp)
			{
				continue;
			}

			if (!unTank.Proxy.IsAlive)
			{
				continue;
			}


			float curHP = unTank.Proxy.HP;
			if (curHP < minHP)
			{
				minHP = curHP;
				target = unTank;
			}
		}

		return target;
	}

	//
	// 被时段攻击类的
	//
	private class PeriodAttackerInfo
	{
		public int attackerId;
		public float lastAttackTime;
	}

	private List<PeriodAttackerInfo> periodAttackerList = new List<PeriodAttackerInfo>();

	public int AttackerInPeriod
	{
		get
		{
			int cnt = 0;
			for (int i = 0; i < periodAttackerList.Count; i++)
			{
				// Counts distinct attackers whose last hit falls within periodAttackInterval (20
				// s); entries stay in the list, and expired ones are simply not counted.
				if (Time.time - periodAttackerList[i].lastAttackTime < periodAttackInterval)
				{
					cnt++;
				}
			}
			return cnt;
		}
	}

	private float periodAttackInterval = 20f;
	private void RecordBeAttackPeriod(int attackerId)
	{
		// Keeps one entry per attacker id, refreshing its time on repeat hits instead of adding
		// duplicates.
		bool ret = false;
		for (int i = 0; i < periodAttackerList.Count; i++)
		{
			if (periodAttackerList[i].attackerId == attackerId)
			{
				periodAttackerList[i].lastAttackTime = Time.time;
				ret = true;
				break;
			}
		}

		// 如果之前没有记录，则新建一条记录
		if (!ret)
		{
			PeriodAttackerInfo periodAttackerInfo = new PeriodAttackerInfo();
			periodAttackerInfo.attackerId = attackerId;
			periodAttackerInfo.lastAttackTime = Time.time;
			periodAttackerList.Add(periodAttackerInfo);
		}
	}

	public bool IsEnemyAttackMeInPeriod(int attackerId)
	{
		bool ret = false;
		for (int i = 0; i < periodAttackerList.Count; i++)
		{
			// Requires both a matching id and a hit within the last 20 seconds.
			if (periodAttackerList[i].attackerId == attackerId &&
			   Time.time - periodAttackerList[i].lastAttackTime < periodAttackInterval)
			{
				ret = true;
				break;
			}
		}

		return ret;
	}

	//
	// 外部事件The events from outer
	//

	public void DoStart()
	{
		// 机器对象从属于自己
		this.MajorStateMachine = new AITankStateMachine(this);
		// Building the machine here and not in the constructor means ExecuteMachine works only
		// after DoStart.
		this.MajorStateMachine.InitStateMachine();
	}

	public void DoDestroy()
	{
		if (curveCalc != null)
		{
			// Removes the hidden helper made by CalcCurveForce, if one was ever created.
			UnityEngine.Object.Destroy(curveCalc.gameObject);
		}
	}
	// about pysics
	// called after fixed update

	public void DoOnFixedUpdate()
	{
		// Forwards the call only when a handler is attached, as do the collision forwarders below.
		if (OnFixedUpdate != null)
		{
			OnFixedUpdate();
		}
	}

	public Action<Collision> OnCollisionEnterAction;

	public Action<Collision> OnCollisionStayAction;

	public Action<Collision> OnCollisionExitAction;

	public Action OnFixedUpdate;

	public Action OnFireEvent;

	public void DoOnCollisionEnter(Collision info)
	{
		if (OnCollisionEnterAction != null)
		{
			OnCollisionEnterAction(info);
		}
	}

	public void DoOnCollisionStay(Collision info)
	{
		if (OnCollisionStayAction != null)
		{
			OnCollisionStayAction(info);
		}
	}

	public void DoOnCollisionExit(Collision info)
	{
		if (OnCollisionExitAction != null)
		{
			OnCollisionExitAction(info);
		}
	}

	//
	// 被击中事件
	//

	public Action<int> OnBeAttackAction;

	public void OnAttackEvent(int attackerId, int sufferId, Dictionary<byte, object> hitContent)
	{

		// 判断被击方是否是自己
		if (sufferId == TankEntity.Proxy.ActorNr)
		{
			// Events about other tanks are ignored; only hits on this tank are recorded and
			// forwarded.
			RecordBeAttackPeriod(attackerId);
			if (OnBeAttackAction != null)
			{
				OnBeAttackAction(attackerId);
			}
		}
	}

	// 状态缓存
	private Dictionary<string, IAIBasicState> stateCacheDic = new Dictionary<string, IAIBasicState>();
	// 上次选择的攻击点与护盾点
	public Vector3 lastChooseAttackPoint = new Vector3(0f, 0f, 0f);
	public Vector3 lastChooseShieldPoint = new Vector3(0f, 0f, 0f);

	public T InstanceState<T>() where T : IAIBasicState, new()
	{
		IAIBasicState result = null;

		Type stateHolderType = typeof(T);

		// One instance per state type, keyed by full type name; later calls return the same cached
		// object and its state.
		if (!this.stateCacheDic.TryGetValue(stateHolderType.FullName, out result))
		{
			result = new T();
			this.stateCacheDic[stateHolderType.FullName] = result;
		}

		return (T)result;
	}

	public IAIBasicState FindCacheState(string classFullName)
	{
		IAIBasicState state = null;
		// Returns null when that state type has not yet been created through InstanceState.
		stateCacheDic.TryGetValue(classFullName, out state);

		return state;
	}

	private float blockPointStartTime = 0f;
	private float blockPointSustain = 0f;
	public void BlockLastPoint(float sustain)
	{
		blockPointStartTime = Time.time;
		blockPointSustain = sustain;
	}

	public bool IsBlockPoint
	{
		get
		{
			// True for sustain seconds after BlockLastPoint; with both fields at 0 at start it is
			// false.
			return Time.time - blockPointStartTime < blockPointSustain;
		}
	}
	public bool IsSameAsLastChooseAttackPoint(Vector3 point)
	{
		// 丢掉点的高度值
		point.y = lastChooseAttackPoint.y;
		// Height is ignored, so two points count as the same when their horizontal distance is
		// under about 0.316 (square root of 0.1).
		return (lastChooseAttackPoint - point).sqrMagnitude < 0.1f;
	}

	public bool IsSameAsLastChooseShieldPoint(Vector3 point)
	{
		// 丢掉点的高度值
		point.y = lastChooseShieldPoint.y;
		return (lastChooseShieldPoint - point).sqrMagnitude < 0.1f;
	}

	public bool FixedBraking { get; private set; }

	/// <summary>
	/// Starts as true from the constructor; only this method changes it.
	/// </summary>
	public void SetFixedBraking(bool fixedBraking)
	{
		FixedBraking = fixedBraking;
	}
}
