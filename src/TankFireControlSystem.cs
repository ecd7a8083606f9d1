/*
 * Turns the barrel pose and the spread read from Console.CurrentTPM into an aim point and aiming
 * circle each frame, and resolves a shot in Fire. Boot must cache the transforms first. Fire uses
 * the distance and radius left by the last OnUpdate. Fire samples an impact point inside the
 * circle, solves a ballistic launch angle and linecasts the straight line for a hit. It rewinds
 * moving targets, packs hit data, spawns the cannonball, reports the shot and applies recoil.
 */
using System;
using System.Collections.Generic;
using Dest.Math;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public sealed class TankFireControlSystem : TankSystem
{
    #region 参数

    private Transform _barrelOutTrans;
    private Transform _barrelInTrans;

    private Transform _tankTrans;
    private Rigidbody _rigidbody;

    /// <summary> 最大射程 </summary>
    [Header("最大射程")] public float MaxRange = 400;
    /// <summary> 瞄准哪机制，用于坦克UI调整 </summary>
    [HideInInspector]
    public Vector3[] AimingCirclePoints = new Vector3[4];
    /// <summary>
    /// 着弹点分布函数曲线。
    /// </summary>
    [Header("着弹点分布函数曲线")] public AnimationCurve Curve;

    /// <summary> 炮塔后坐力 </summary>
    [Header("后坐力")] public float RecoilForce = 1000;
    public bool HasRecoilForceEffect = true;
    
    /// <summary>
    /// Holds at most 10 hits, so RaycastNonAlloc drops any beyond that.
    /// </summary>
    private readonly RaycastHit[] _aimingHitResults = new RaycastHit[10];
    /// <summary>
    /// Reused by GetAimingCirclePoints, so AimingCirclePoints is the same array every frame and is
    /// overwritten in place.
    /// </summary>
    private readonly Vector3[] _results = new Vector3[4];
    #endregion

    /// <summary>
    /// Used both as the speed in the ballistic solution and as the velocity given to the spawned
    /// cannonball.
    /// </summary>
    [Header("炮弹速度")] public float BulletVelocity = 1000;

    /// <summary> 当前枪口瞄准点 </summary>
    [Header("炮口瞄准点"), InspectorReadOnly]
    public Vector3 AimingPoint;

    /// <summary>
    /// Radius from the last OnUpdate; Fire samples the impact offset from it.
    /// </summary>
    [SerializeField] [Header("瞄准圈半径"), InspectorReadOnly]
    private float _aimingCircleRadius;
    [Header("瞄准距离")]
    public float AimingDistance;

    /// <summary>
    /// Name prefixes for the current terrain; tagged objects whose names start with one are looked
    /// through when aiming.
    /// </summary>
    private List<string> _outlineneedIgnoreItems;

    [SerializeField] [Header("着弹点"), InspectorReadOnly]
    private Vector3 _cannonSight;

    [Header("误差距离"), InspectorReadOnly] [SerializeField]
    private float _toleranceDiatance;

    private Ray _ray;

    public override void Boot()
    {
        _barrelOutTrans = Console.TankBarrelOutTrans;
        _barrelInTrans = Console.TankBarrelInTrans;
        _rigidbody = Console.TankRigidbody;
        _tankTrans = Console.TankTrans;
        // The prefix list is read once, for the terrain active at boot.
        _outlineneedIgnoreItems = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetOutlineIgnoreObjPrefix(MonoSingleton<GameRoomMgr>.Inst.TerrainName);
        Booted = true;
    }

    /// <summary>
    /// 逻辑更新函数。
    /// </summary>
    public void OnUpdate()
    {
        // Order matters: the radius needs this frame's distance, and the points need the radius.
        AimingPoint = GetAimingPostion(out AimingDistance);
        _aimingCircleRadius = GetAimingCircleRadius(AimingDistance, Console.CurrentTPM);
        AimingCirclePoints = GetAimingCirclePoints(AimingPoint, _aimingCircleRadius);
    }

    /// <summary>
    /// 获取瞄准位置。
    /// </summary>
    private Vector3 GetAimingPostion(out float aimingDistance)
    {
        _ray.origin = _barrelInTrans.position;
        _ray.direction = _barrelInTrans.forward;

        //瞄准射线。准星                         
        var raycastCount =
            Physics.RaycastNonAlloc(_ray, _aimingHitResults, MaxRange, LayerMgr.LayerMask_CheckOtherTankVisible);

        Vector3 aimingPoint;
        if (raycastCount > 0)
        {
            var aimingHit = _aimingHitResults;
            var aimingRayCount = raycastCount;
            // Only raycastCount entries are copied, so the sort never sees stale slots left in the
            // shared buffer.
            var array = new RaycastHit[aimingRayCount];
            for (var i = 0; i < aimingRayCount; i++)
            {
                array[i] = aimingHit[i];
            }

            Sort.QuikSort(array, TankViewSystem.Comparison);

            var aimingHitInfo = array[0];

            // The first sorted hit wins if it is neither CanBeDestroyed nor CanBeDown, or if its
            // name matches no ignore prefix. If every hit is ignored, the last sorted hit is used.
            foreach (var hitResult in array)
            {
                aimingHitInfo = hitResult;

                if (aimingHitInfo.collider.CompareTag("CanBeDestroyed") ||
                    aimingHitInfo.collider.CompareTag("CanBeDown"))
                {
                    bool needIgnore = false;
                    var name = aimingHitInfo.transform.name;
                    foreach (var ignorePrefix in _outlineneedIgnoreItems)
                    {
                        if (name.StartsWith(ignorePrefix))
                        {
                            needIgnore = true;
                            break;
                        }
                    }

                    if (!needIgnore)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            aimingPoint = aimingHitInfo.point;
        }
        else
        {
            // With no hit the aim point sits at MaxRange along the barrel, so AimingDistance
            // equals MaxRange.
            aimingPoint = _ray.origin + _ray.direction * MaxRange;
        }

        aimingDistance = (aimingPoint - _ray.origin).magnitude;

        return aimingPoint;
    }

    /// <summary>
    /// 计算当前瞄准误差下瞄准圈半径。
    /// </summary>
    private static float GetAimingCircleRadius(float distance, float TPM)
    {
        // Spread is per metre, so at 200 m with 0.01 the radius is 2 m.
        var r = distance * TPM;
        return r;
    }

    /// <summary>
    /// 计算当前瞄准误差下瞄准圈的范围。
    /// </summary>
    private Vector3[] GetAimingCirclePoints(Vector3 aimingPoint, float radius)
    {
        // Up, right, down and left offsets in that order, lying in the plane across the inner
        // barrel.
        _results[0] = aimingPoint + _barrelInTrans.up.normalized * radius;
        _results[1] = aimingPoint + _barrelInTrans.right.normalized * radius;
        _results[2] = aimingPoint - _barrelInTrans.up.normalized * radius;
        _results[3] = aimingPoint - _barrelInTrans.right.normalized * radius;
        return _results;
    }

    /// <summary>
    /// 获取弹着点距离圆心的偏移量。
    /// </summary>
    private float GetToleranceDiatance(float radius)
    {
        var randomValue = Random.value;
        // Curve output is divided by 3, scaled by the radius and capped at it: a curve value of
        // 1.5 gives half the radius, and 3 or more lands on the edge.
        var result = Curve.Evaluate(randomValue) / 3 * radius;

        if (result > radius)
        {
            result = radius;
        }
        return result;
    }

    /// <summary>
    /// 获取弹着点。
    /// </summary>
    /// <param name="toleranceDiatance"></param>
    private Vector3 GetCannonSights(float toleranceDiatance)
    {
        // The integer overload returns whole degrees 0 to 359.
        var angle = Random.Range(0, 360);
        var toleranceDiatanceRadX = toleranceDiatance * Mathf.Cos(angle * Mathf.Deg2Rad);
        var toleranceDiatanceRadY = toleranceDiatance * Mathf.Sin(angle * Mathf.Deg2Rad);

        var distanceRaycast = AimingDistance;
        // The offset goes into the inner barrel's local x and y at local depth AimingDistance, a
        // disc across the barrel at the aiming distance.
        var cannonSight = _barrelInTrans.TransformPoint(toleranceDiatanceRadX, toleranceDiatanceRadY, distanceRaycast);
        return cannonSight;
    }
    /// <summary>
    /// 从枪口向弹着点发射一条射线，并碰撞，如果是绿化等特殊物体，射线继续穿透。
    /// </summary>
    private bool FireLinecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, List<Collider> ignoreTransList)
    {
        // Without a room manager the pass-through list is read for TerrainName.GK.
        var terrainName = MonoSingleton<GameRoomMgr>.Exist() ? MonoSingleton<GameRoomMgr>.Inst.TerrainName : TerrainName.GK;
        var objNames = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetCannonThroughObjPrefix(terrainName);
        var result = false;
        var dir = (end - start).normalized;
        while (true)
        {
            // Returns true only for a first blocking hit, and false when nothing is hit or the
            // start has moved beyond end.
            if (Physics.Linecast(start, end, out hitInfo, layerMask))
            {
                bool toPass = false;
                // Only CanBeDestroyed objects whose names start with a configured prefix are
                // passed through; their colliders are recorded so Fire can remove them and the
                // cannonball ignores them.
                if (hitInfo.collider.CompareTag("CanBeDestroyed"))
                {
                    var transName = hitInfo.transform.gameObject.name;
                    foreach (var passObjName in objNames)
                    {
                        if (transName.StartsWith(passObjName, StringComparison.Ordinal))
                        {
                            toPass = true;
                            ignoreTransList?.Add(hitInfo.collider);
                            break;
                        }
                    }
                }

                if (toPass)
                {
                    // Restarts 0.1 past the hit point; a negative dot product means the new start
                    // has overshot end.
                    start = hitInfo.point + dir * 0.1f;
                    var newDir = end - start;
                    if (Vector3.Dot(newDir, dir) < 0) //计算开火方向与弹射方向
                    {
                        result = false;
                        break;
                    }
                }
                else
                {
                    result = true;
                    break;
                }
            }
            else
            {
                result = false;
                break;
            }
        }

        return result;
    }

    private Transform _curveParent;

    [InspectorButton(InspectorDiplayMode.PlayMode, "")]
    public void Fire()
    {
        if (_curveParent == null)
        {
            // Created once, hidden, outside the tank hierarchy; OnDestroy removes it.
            _curveParent = new GameObject("CurveParent").transform;
            _curveParent.gameObject.hideFlags = HideFlags.HideInHierarchy;
            _curveParent.localScale = Vector3.one;
        }

        _toleranceDiatance = GetToleranceDiatance(_aimingCircleRadius);
        _cannonSight = GetCannonSights(_toleranceDiatance);

        var barrelPos = _barrelInTrans.position;
        _curveParent.position = barrelPos;
        // Height is flattened so the helper only yaws; in its frame local z is horizontal range
        // and local y is height difference, the pair Projectile takes.
        var pos = new Vector3(_cannonSight.x, barrelPos.y, _cannonSight.z);
        _curveParent.rotation = Quaternion.LookRotation(pos - barrelPos);

        var from = barrelPos;
        var fireRotate = Quaternion.LookRotation(_cannonSight - barrelPos);


        MonoSingletonAC<EffectMgr>.Inst.MakeSparkyMuzzleFire(Console.Entity.Proxy.BarrelCaliber,_barrelOutTrans.position,
            _barrelOutTrans.rotation);

        if (Console.EffectCtrl != null)
        {
            Console.EffectCtrl.MakFireDustEffect();
        }

        var localDirection = _curveParent.InverseTransformPoint(_cannonSight);
        float T;
        var isHalfMagphys = true;
        var aimingAngle = Projectile(BulletVelocity, new Vector2(localDirection.z, localDirection.y), out T);
        // NaN means the target is out of reach at BulletVelocity. The shot then flies straight
        // along the barrel with T = distance / speed, e.g. 500 m at 1000 gives 0.5 s.
        if (float.IsNaN(aimingAngle) || float.IsNaN(T))
        {
            // 抛物线计算结果无效时，直接用正常发射策略
            aimingAngle = 0;
            T = (_cannonSight - barrelPos).magnitude / BulletVelocity;
            isHalfMagphys = false;
        }

        var fireLocal2World = _curveParent.localToWorldMatrix;

        // Pitching the yaw-only helper by the negative angle raises its forward, which becomes the
        // launch direction when the solution is valid.
        _curveParent.Rotate(-aimingAngle * Mathf.Rad2Deg, 0, 0);

        Dictionary<byte, object> hitResultDic = null;

        Transform realHitTrans = null;
        var HitPos = Vector3.zero;

        // Hit detection follows the straight line through the impact point out to MaxRange, not
        // the arc.
        var fireEndPoint = barrelPos + (_cannonSight - barrelPos).normalized * MaxRange;
        var ignoreTransList = new List<Collider>(); //忽略层级的物体列表
        if (FireLinecast(barrelPos, fireEndPoint, out var hitResult,
                LayerMgr.LayerMask_OtherTank | LayerMgr.LayerMask_Environment, ignoreTransList))
        {
            if (hitResult.collider.CompareTag("CanBeDestroyed"))
            {
                var brokenObj = hitResult.collider.GetComponent<BrokenObj>();
                if (brokenObj != null)
                {
                    brokenObj.DisableTrigger();
                }
            }
            var otherHitEntity = hitResult.transform.root.GetComponent<EntityBooter>();
            var otherHitTank = otherHitEntity == null ? null : otherHitEntity.Entity.Proxy;
            // After game over no hit data is produced.
            if (BattlefieldMgr.IsGameOver)
            {
                otherHitTank = null;
            }
            if (otherHitTank != null)
            {
                // The threshold is on squared speed, so targets slower than about 0.45 m/s skip
                // the rewind.
                if (otherHitTank.SmoothMoveVelocity.sqrMagnitude > 0.2f)
                {
                    //若移动速度大于0.2，则进行一次回溯检测，判断在开火时，该单位是否会发生转向。

                    //反方向速度
                    var reverseVelocity = otherHitTank.SmoothMoveVelocity * T;
                    //反方向开火点
                    var reverseFirePoint = barrelPos - reverseVelocity;
                    //反方向碰撞点
                    var reverseHitPoint = hitResult.point - reverseVelocity;
                    // Fire and hit points are shifted back by velocity × T, e.g. 4 m at 10 m/s and
                    // 0.4 s. If that ray misses the same transform, the shot gets no hit data.
                    var isHit = false;
                    //反向射线检测敌方单位。
                    var hitAll = Physics.RaycastAll(reverseFirePoint, reverseHitPoint - reverseFirePoint,
                        float.MaxValue, LayerMgr.LayerMask_OtherTank);
                    if (hitAll != null && hitAll.Length > 0)
                    {
                        for (var i = 0; i < hitAll.Length; i++)
                        {
                            var item = hitAll[i];
                            if (item.transform == hitResult.transform)
                            {
                                isHit = true;
                                break;
                            }
                        }
                    }
                    //该单位发生过转向。
                    if (!isHit)
                    {
                        otherHitTank = null;
                    }
                }

                // 命中目标，且未发生转向。
                //!!! when otherHitTank is not null
                if (otherHitTank != null)
                {
                    realHitTrans = hitResult.transform;
                    HitPos = hitResult.point;
                    var hitLocalPos = hitResult.transform.InverseTransformPoint(HitPos);
                    // The explicit cast requires a BoxCollider; any other collider type throws
                    // InvalidCastException.
                    var box = (BoxCollider)hitResult.collider;

                    var hitBoxSide = (byte)MathUtil.CalcPointInBoxWhichSide(box, HitPos, true);
                    var boxpos = hitResult.collider.transform.position;
                    var line3 = new Line3(barrelPos, (HitPos - barrelPos).normalized);
                    // Distance from the collider's transform position to the barrel-to-hit line.
                    var distancePointToLineValue = line3.DistanceTo(boxpos);

                    //前摇角度是从0-360 顺时针
                    var angleForward = Vector3.Angle(hitResult.normal, barrelPos - HitPos);

                    // Vector3.Angle above is unsigned, 0 to 180. The hit type is the target's Crit
                    // flags ANDed with the flags for the hit collider name.
                    var OtherHitTank_Dead = CfgDataCollection.GetTankFixedAttrCfgData(true).GetTankFixedAttr(otherHitTank.TankId).Crit;
                    var ClickCrit = AITankEntity.GetHitWhat(hitResult.collider.name);
                    var tempDead = (Hit.Dead) (OtherHitTank_Dead & ClickCrit);

                    // Built only for a confirmed hit; otherwise it stays null, so Init gets false
                    // and Proxy.Fire gets null.
                    hitResultDic = new Dictionary<byte, object>(20) { // 4 = hit action number;
                        {(byte) E_ParamType.TargetNumber, otherHitTank.ActorNr}, // 4: Target Number
                        {(byte) E_ParamType.FirePosition, _tankTrans.position}, // 5: Fire Position
                        {(byte) E_ParamType.FireRotation, _tankTrans.rotation}, // 6: Fire Rotation
                        {(byte) E_ParamType.EnemyMovingPosition, otherHitTank.TankPosition },//7 : EnemyMovingPosition
                        {(byte) E_ParamType.EnemyMovingRotation, otherHitTank.TankRotation },//8: EnemyMovingRotation
                        {(byte) E_ParamType.ExecuteTime, PhotonNetwork.ServerTimestamp}, // 9: Execute Server Time
                        {(byte) E_ParamType.VerticalError, 0f}, // 火炮瞄准误差: Horizontal Error
                        {(byte) E_ParamType.CannonBallTimeToTarget, T}, // 炮弹到达目标耗时
                        {(byte) E_ParamType.FireDirection, _cannonSight}, // 12: p1 hit the world fire posistion 没打中坦克，开炮的时候 开炮的位置。
                        {(byte) E_ParamType.HitPoint, HitPos}, // 13: p2 hit the world posistion 打中 世界坐标
                        {(byte) E_ParamType.p2posistion, hitLocalPos}, // 14: p2 local position 打中 本地坐标
                        {(byte) E_ParamType.p2RelativePostion, hitBoxSide}, // 15: p2 halfsize 打中 盒子部分
                        {(byte) E_ParamType.p2HitType, (int) tempDead}, // 17 被击中的 coll 是什么类似的
                        {(byte) E_ParamType.HitSideAngle, angleForward}, // 21
                        {(byte) E_ParamType.HitCenterDis, distancePointToLineValue} // 22
                    };
                }
            }
        }

        // Pass-through objects are removed after hit evaluation: those with BrokenObj run its
        // destruction, others are destroyed.
        if (ignoreTransList.Count > 0)
        {
            foreach (var col in ignoreTransList)
            {
                var obj = col.gameObject.GetComponent<BrokenObj>();
                if (obj != null)
                {
                    obj.ActiveDestroy();
                }
                else
                {
                    Object.Destroy(col.gameObject);
                }
            }
        }

        var cannonBallForce = CannonBallForce.CreateCannon(barrelPos, fireRotate);
        var cannonIgnoreColliders = new List<Collider>(5);
        // The cannonball ignores passed-through colliders and the own tank's colliders.
        cannonIgnoreColliders.AddRange(ignoreTransList);
        cannonIgnoreColliders.AddRange(Console.TankColliders);
        cannonBallForce.Init(Console.Entity.Proxy.Camp, cannonIgnoreColliders, barrelPos, hitResultDic != null, realHitTrans,
            HitPos, false);
        // Pitched helper forward with a valid solution, otherwise barrel forward; VelocityChange
        // sets the speed regardless of mass.
        var velocity = isHalfMagphys
            ? _curveParent.forward.normalized * BulletVelocity
            : _barrelInTrans.forward * BulletVelocity;
        cannonBallForce.Rigidbody.AddForce(velocity, ForceMode.VelocityChange);
        Console.Entity.Proxy.Fire(barrelPos, fireRotate, velocity, hitResultDic);
        ProfileMgr.WeaponProfile.DecreaseActiveWeaponAmount();

        //更新瞄准误差
        Console.UpdateTPMAfterFire(AimingDistance);

        if (HasRecoilForceEffect)
        {
            var forward = _tankTrans.InverseTransformDirection(_barrelInTrans.forward);
            // (x, y, z) becomes (−z, 0, x), a horizontal axis perpendicular to the barrel in tank
            // space: a barrel facing (0,0,1) gives (−1,0,0).
            forward = new Vector3(-forward.z,0,forward.x);
            _rigidbody.AddRelativeTorque(forward * RecoilForce, ForceMode.VelocityChange);
        }
    }

    /// <summary>
    /// 计算炮弹击中目标要使用的角度(火炮的角度是与屏幕朝向相反)
    /// </summary>
    /// <param name="v">初始速度</param>
    /// <param name="p2">目标坐标</param>
    /// <param name="T">炮弹达到目标点的耗时</param>
    /// <returns></returns>
    public static float Projectile(float v, Vector2 p2, out float T)
    {
        var x = p2.x;
        var x2 = x * x;
        var y = p2.y;
        var ga = Mathf.Abs(Physics.gravity.y);
        var ga2 = ga * ga;
        var gay = ga * y;
        var gax = ga * x;
        var v2 = v * v;

        var v4 = v2 * v2;
        // Lower of the two angles reaching (x, y) at speed v. With v 1000, x 1000, y 0 and g 9.81
        // it is about 0.0049 rad. A negative value under the root, meaning out of reach, gives
        // NaN.
        var angleA = Mathf.Atan((v2 - Mathf.Sqrt(v4 - ga2 * x2 - 2 * gay * v2)) / gax);

        // Flight time is horizontal range over horizontal speed, about 1.0 s in that example.
        T = x / (v * Mathf.Cos(angleA));

        return angleA;
    }

    /// <summary>
    /// 计算抛物线，角度必须是计算出来的角度。
    /// </summary>
    /// <param name="v">炮弹初速度</param>
    /// <param name="alpha">炮弹发射角度(弧度制)</param>
    /// <param name="t">时间</param>
    /// <returns>对应时间下，抛物线的位置</returns>
    private static Vector2 ProjectileCurve(float v, float alpha, float t)
    {
        var ga = Mathf.Abs(Physics.gravity.y);
        var x = v * Mathf.Cos(alpha) * t;
        // Position at time t under gravity magnitude, the same model Projectile inverts.
        var y = v * Mathf.Sin(alpha) * t - 0.5f * ga * t * t;
        return new Vector2(x, y);
    }

    private void OnDestroy()
    {
        if (_curveParent != null)
        {
            // The helper is not parented to the tank, so it is removed separately.
            Object.Destroy(_curveParent.gameObject);
        }
    }
    
    /// <summary>
    /// Calls are compiled in only when Log_Fire_Info is defined.
    /// </summary>
    [System.Diagnostics.Conditional("Log_Fire_Info")]
    static void Log(string msg)
    {
        Debug.LogWarning($" =============== [玩家开火]{Time.time}  msg ={msg}");
    }
}
