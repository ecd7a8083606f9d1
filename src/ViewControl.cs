/*
 * Drives a tank's orbit camera, turret and barrel from where the camera looks. Start resolves the
 * turret, barrel and pivots, then makes empty "simulate" copies of the turret and barrel under the
 * same parents. Each FixedUpdate raycasts from the camera for an aim point, points the copies at
 * it with LookAt, turns the real parts toward the copies' angles at a capped rate, then animates
 * the scope FOV. LateUpdate places the camera on its orbit. Telescope mode, read from RadarMgr,
 * switches the pivot and drops the orbit distance to zero, and UpdateTelescopeMode applies that
 * switch.
 */
using System;
using UnityEngine;


[Serializable]
public class CameraOrbitParams
{
    public Transform target;
    public Transform sniperTarget;

    public float orbitDis = 13.0f;

    /// <summary>
    /// Vertical offset from the sniper pivot up to the simulated turret. Start sets it so that the
    /// telescope view sits at turret height.
    /// </summary>
    private float sniperTowerVdis;

    public float xSpeed = 1.0f; //y轴变化的 速度

    /// <summary>
    /// Scales horizontal drag into yaw: a drag across the full screen width gives 360 degrees times
    /// this value.
    /// </summary>
    public float ySpeed = 1.0f;

    /// <summary>
    /// The pitch limits are compared against the camera pitch after it is mapped into the range
    /// -180 to 180.
    /// </summary>
    public float yMinLimit = -20.0f;

    public float yMaxLimit = 80.0f;
    /// <summary>
    /// Height added above the normal pivot to get the orbit centre outside telescope mode.
    /// </summary>
    public float VDistance = 5f;

    //相机默认朝向
    public Vector3 InitCameraAngle = new Vector3(5, 0, 0);


    public float SniperTowerVdis
    {
        get
        {
            return sniperTowerVdis;
        }

        set
        {
            sniperTowerVdis = value;
        }
    }

    /// <summary>
    /// With zero distance, CameraFollow puts the camera exactly on the orbit centre, which gives a
    /// first-person scope view.
    /// </summary>
    public float GetCurrentDis()
    {
        return RadarMgr.Inst.IsTelescopeMode ? 0 : orbitDis;
    }
}

[Serializable]
public class ScopeAnimateParams
{
    public AnimationCurve scaleInCurve;     //放大
    public AnimationCurve scaleOutCurve;    //缩小
    /// <summary>
    /// targetFOV is the base that FOVAnimate adds its offset to. The curves scale the gap from it
    /// to scopeFOV when zooming in, or to normalFOV when zooming out.
    /// </summary>
    public float targetFOV = 40f;
    public float scopeFOV = 20f;
    public readonly float normalFOV = 60f;
    public float scaleInDuration = 1f;     //放大时间
    public float scaleOutDuration = 1f;     //缩小时间
}

public class ViewControl : MonoBehaviour
{
    // 炮塔
    private Transform turret;

    // 炮管
    private Transform barrel;
    private Transform barrelOut;

    //瞄镜的阴影
    private Transform scopeShadow;

    public CameraOrbitParams cameraOribitParams;
    public ScopeAnimateParams scopeAnimateParams;

    private Transform orbitCamera;

    public float maxTurretRotateSpeed = 30f;

    private float targetTurretLocalAngleY;
    private float targetBarrelLocalAngleX;

    /// <summary>
    /// Empty helpers that copy the real parts' parent and local pose. LookAt on them gives the
    /// local angle the real part should reach, without turning the real part instantly.
    /// </summary>
    private Transform simulateTurret;
    private Transform simulateBarrel;

    public AnimationCurve barrelRotateSpeedCurve;

    /// <summary>
    /// World-space orbit centre, refreshed by UpdateSimulateTarget before each use.
    /// </summary>
    Vector3 simulateTarget;
    private void Start()
    {
        // Must run first, because every later step in Start uses the turret, barrel and pivots
        // that it resolves.
        CheckRequisiteVal();

        //init
        targetTurretLocalAngleY = turret.transform.localEulerAngles.y;
        targetBarrelLocalAngleX = barrel.transform.localEulerAngles.x;
        scopeScaleStarttime = Time.time;

        CreateSimulateTower();
        CreateBarrel();

        // Stored so that, in telescope mode, the sniper pivot plus this offset lands at the
        // simulated turret's height.
        cameraOribitParams.SniperTowerVdis = (simulateTurret.position - cameraOribitParams.sniperTarget.position).y;

        if (orbitCamera != null) {
            orbitCamera.localEulerAngles = cameraOribitParams.InitCameraAngle;
        }

        // Fills simulateTarget before the first LateUpdate uses it.
        UpdateSimulateTarget();
    }

    void CheckRequisiteVal()
    {
        // The hierarchy keeper's values always overwrite turret, barrel and the main pivot. A name
        // lookup is only a fallback, used when the main pivot or the sniper pivot is still null.
        PlayerTankHierarchyKeeper ptHierarchyKeeper = GetComponent<PlayerTankHierarchyKeeper>();
        turret = ptHierarchyKeeper.Turret;
        barrel = ptHierarchyKeeper.Barrel;
        barrelOut = ptHierarchyKeeper.BarrelOut;
        cameraOribitParams.target = ptHierarchyKeeper.Pivot;

        if (orbitCamera == null)
        {
            Debug.LogError("相机未设置!尝试使用主相机!");
            // orbitCamera has no other assignment in this class, so it takes the main camera's
            // transform, or stays null if there is none.
            orbitCamera = Camera.main!=null? Camera.main.transform:null;
        }
        if (turret == null)
        {
            Debug.LogError("炮塔为设置");
        }
        if (barrel == null)
        {
            Debug.LogError("炮管为设置");
        }
        if (barrelOut == null)
        {
            Debug.LogError("炮管开火口未设置");
        }

        if (cameraOribitParams.target == null)
        {
            Debug.LogError("相机轴心目标未设置,尝试查找!");
            cameraOribitParams.target = transform.Find("Pivot");
        }
        if (cameraOribitParams.sniperTarget == null)
        {
            Debug.LogError("相机狙击轴心目标未设置,尝试查找!");
            cameraOribitParams.sniperTarget = transform.Find("SniperPivot");
        }
    }
    void UpdateSimulateTarget()
    {
        // Outside telescope mode the orbit centre is VDistance above the pivot. In telescope mode
        // it is the sniper pivot raised by SniperTowerVdis.
        if (!RadarMgr.Inst.IsTelescopeMode)
        {
            simulateTarget = cameraOribitParams.target.position + Vector3.up * cameraOribitParams.VDistance;
        }
        else
        {
            simulateTarget = cameraOribitParams.sniperTarget.position + Vector3.up * cameraOribitParams.SniperTowerVdis;
        }
    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }
    void CreateSimulateTower()
    {
        simulateTurret = new GameObject("simulateTower").transform;
        // Sharing the real part's parent keeps the copy's localEulerAngles in the same frame as
        // the real part's.
        simulateTurret.parent = turret.parent;
        simulateTurret.localPosition = turret.localPosition;
        simulateTurret.localRotation = turret.localRotation;
    }
    void CreateBarrel()
    {
        simulateBarrel = new GameObject("simulateBarrel").transform;
        simulateBarrel.parent = barrel.parent;
        simulateBarrel.localPosition = barrel.localPosition;
        simulateBarrel.localRotation = barrel.localRotation;
    }
    void LateUpdate()
    {
        // Runs after all Update work, so the camera follows the latest orbit centre for the frame.
        UpdateSimulateTarget();
        CameraFollow();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        // Turret and barrel each call GetEndPos, so each physics step does at least two aim
        // raycasts.
        TowerAimUpdate();
        BarrelAimUpdate();
        FOVAnimate();
    }

    // 获取终点坐标
    Vector3 GetEndPos()
    {
        Ray ray = new Ray();
        ray.origin = orbitCamera.position;
        ray.direction = orbitCamera.forward;
        RaycastHit hSceneEnv = new RaycastHit();
        Vector3 vecEndPos = Vector3.zero;
        // Only the environment layer is hit. With no hit within maxDis, the point is maxDis along
        // the camera's forward, so there is always an aim point. The result is also published to
        // RadarMgr.VecEndPos.
        if (Physics.Raycast(ray, out hSceneEnv, maxDis, (int)LayerMgr.LayerMask_Environment))
        {
            vecEndPos = hSceneEnv.point;
        }
        else
        {
            vecEndPos = orbitCamera.position + orbitCamera.forward * maxDis;
        }
        RadarMgr.Inst.VecEndPos = vecEndPos; //记录下瞄准的点 2015.9.22
        return vecEndPos;
    }

    /// <summary>
    /// Length in world units of the aim rays.
    /// </summary>
    float maxDis = 400;
    // 相机跟随
    void CameraFollow()
    {
        // Uses the camera's current rotation, so drag input sets the orbit direction. Example:
        // distance 13 with the camera facing +Z puts it 13 units toward -Z from simulateTarget.
        Quaternion rotation = orbitCamera.rotation;
        Vector3 position = rotation * new Vector3(0, 0, -cameraOribitParams.GetCurrentDis()) + simulateTarget;
        orbitCamera.position = position;
    }

    void TowerAimUpdate()
    {
        if (orbitCamera != null)
        {
            simulateTurret.LookAt(GetEndPos());

            float simulateAngle = simulateTurret.localEulerAngles.y;
            // 炮塔朝向
            float fov = 360;
            // fov is 360 here, which means unlimited traverse handled by shortest-way wrapping. A
            // smaller value would clamp yaw to a cone around local 0.
            if (fov >= 360)
            {
                targetTurretLocalAngleY = MathUtil.PruneAngleTo_0_360(simulateAngle);
                Vector3 curTurLocalEuler = turret.localEulerAngles;
                curTurLocalEuler.y = MathUtil.PruneAngleTo_0_360(curTurLocalEuler.y);
                // Wrap example: target 350 and current 10 differ by 340, which is over 180. The
                // target is not smaller, so current becomes 370 and needAngle is -20, turning the
                // short way through 0.
                if (Mathf.Abs(targetTurretLocalAngleY - curTurLocalEuler.y) > 180)
                {
                    if (targetTurretLocalAngleY < curTurLocalEuler.y)
                    {
                        targetTurretLocalAngleY += 360;
                    }
                    else
                    {
                        curTurLocalEuler.y += 360;
                    }
                }

                float needAngle = targetTurretLocalAngleY - curTurLocalEuler.y;
                float needAngleAbs = Mathf.Abs(needAngle);
                float turRotateSpeed = 30f;
                float turRotateFrameRot = Time.fixedDeltaTime * turRotateSpeed;
                // The step of 30 degrees per second times the fixed step is clamped to the
                // remaining angle, so it never overshoots, and the sign follows needAngle. A
                // fixedDeltaTime of 0.02 gives 0.6 degrees per step.
                turRotateFrameRot = Mathf.Clamp(turRotateFrameRot, 0f, needAngleAbs);
                turRotateFrameRot *= needAngle > 0 ? 1 : -1;
                // Rotates about the turret's own up axis, which changes local yaw while keeping
                // any tilt.
                turret.transform.RotateAround(turret.transform.position, turret.transform.up, turRotateFrameRot);
                RadarMgr.Inst.TankTowerDir = turret.localRotation;  //main view waring
            }

            else
            {   // 不存在旋转视角转动的情况
                float max = 360 - fov * 0.5f;
                float min = fov * 0.5f;
                targetTurretLocalAngleY = MathUtil.ClampAngle(simulateAngle, max, min);
                Vector3 curTurLocalEuler = turret.localEulerAngles;
                curTurLocalEuler.y = MathUtil.PruneAngleTo_0_360(curTurLocalEuler.y);
                // Adds 360 to the angle on the low side of 0, so both angles lie in one continuous
                // range before they are compared.
                if (curTurLocalEuler.y < 180 && targetTurretLocalAngleY > 180)
                {
                    curTurLocalEuler.y += 360;
                }
                else if (targetTurretLocalAngleY < 180 && curTurLocalEuler.y > 180)
                {
                    targetTurretLocalAngleY += 360;
                }
                float needAngle = targetTurretLocalAngleY - curTurLocalEuler.y;
                float turRotateSpeed = 30f;
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
                float turRotateFrameRot = Time.deltaTime * turRotateSpeed;

                if (needAngle > 0)
                {
                    curTurLocalEuler.y += turRotateFrameRot;
                    if (curTurLocalEuler.y > targetTurretLocalAngleY)
                    {
                        curTurLocalEuler.y = targetTurretLocalAngleY;
                    }
                }
                else if (needAngle < 0)
                {
                    curTurLocalEuler.y -= turRotateFrameRot;
                    if (curTurLocalEuler.y < targetTurretLocalAngleY)
                    {
                        curTurLocalEuler.y = targetTurretLocalAngleY;
                    }
                }
                turret.localRotation = Quaternion.Euler(curTurLocalEuler);
            }
        }
    }
    void BarrelAimUpdate()
    {
        if (orbitCamera != null)
        {
            Ray ray_aim = new Ray();
            ray_aim.origin = orbitCamera.position;
            ray_aim.direction = orbitCamera.forward;
            RaycastHit hSceneEnv_aim = new RaycastHit();

            if (Physics.Raycast(ray_aim, out hSceneEnv_aim, maxDis))
            {
                // 射线击中的位置
            }
            simulateBarrel.LookAt(GetEndPos());
            Vector3 vecEndPos_aim = orbitCamera.position + orbitCamera.forward * maxDis;
            // Draws the full-length aim ray in the editor Scene view for debugging.
            Debug.DrawLine(orbitCamera.position, vecEndPos_aim, Color.blue);

            float simulateAngle = simulateBarrel.localEulerAngles.x;
            // Barrel pitch bounds passed to MathUtil.ClampAngle: 340 (that is, -20) and 9 degrees
            // of local X.
            float max = 360f-20f;
            float min = 9f;

            targetBarrelLocalAngleX = MathUtil.ClampAngle(simulateAngle, max, min);
            Vector3 curBarrelLocalEuler = barrel.localEulerAngles;
            curBarrelLocalEuler.x = MathUtil.PruneAngleTo_0_360(curBarrelLocalEuler.x);
            // Same unwrapping as for the turret, so the step goes the short way around 0.
            if (curBarrelLocalEuler.x < 180 && targetBarrelLocalAngleX > 180)
            {
                curBarrelLocalEuler.x += 360;
            }
            else if (targetBarrelLocalAngleX < 180 && curBarrelLocalEuler.x > 180)
            {
                targetBarrelLocalAngleX += 360;
            }
            float needAngle = targetBarrelLocalAngleX - curBarrelLocalEuler.x;
            float barrelRotateSpeed = 26;
            // 26 degrees per second. After stepping, the value snaps to the target if it passed
            // it.
            float barrelRotateFrameRot = Time.deltaTime * barrelRotateSpeed;
            if (needAngle > 0)
            {
                curBarrelLocalEuler.x += barrelRotateFrameRot;
                if (curBarrelLocalEuler.x > targetBarrelLocalAngleX)
                {
                    curBarrelLocalEuler.x = targetBarrelLocalAngleX;
                }
            }
            else if (needAngle < 0)
            {
                curBarrelLocalEuler.x -= barrelRotateFrameRot;
                if (curBarrelLocalEuler.x < targetBarrelLocalAngleX)
                {
                    curBarrelLocalEuler.x = targetBarrelLocalAngleX;
                }
            }
            barrel.localRotation = Quaternion.Euler(curBarrelLocalEuler);
        }
    }

    float scopeScaleStarttime;
    /// <summary>
    /// Stays false until UpdateTelescopeMode first runs, so FOVAnimate leaves the field of view
    /// alone before then.
    /// </summary>
    bool canScopeScale=false;

    void FOVAnimate()
    {
        if (!canScopeScale)
        {
            return;
        }
        float fovChange = 60;
        float maxFieldOfView;
        if (RadarMgr.Inst.IsTelescopeMode)
        {//进入瞄准镜
            // t is zoom progress: elapsed time over duration, 0 at the start and 1 when done. It
            // is not clamped here, so past the duration the result depends on the curve's wrap
            // mode.
            float t = (Time.time - scopeScaleStarttime) / scopeAnimateParams.scaleInDuration;
            // Example: targetFOV 40 and scopeFOV 20 give -20, so a curve value of 1 yields FOV 20
            // and a value of 0 yields 40.
            maxFieldOfView = scopeAnimateParams.scopeFOV - scopeAnimateParams.targetFOV;
            fovChange = scopeAnimateParams.scaleInCurve.Evaluate(t) * maxFieldOfView;

        }
        else
        {
            float t = (Time.time - scopeScaleStarttime) / scopeAnimateParams.scaleOutDuration;
            // With normalFOV 60 and targetFOV 40 the range is 20, so a curve value of 1 yields 60.
            maxFieldOfView = scopeAnimateParams.normalFOV - scopeAnimateParams.targetFOV;
            fovChange = scopeAnimateParams.scaleOutCurve.Evaluate(t) * maxFieldOfView;
        }
        Camera.main.fieldOfView = scopeAnimateParams.targetFOV + fovChange;

    }
    /// <summary>
    /// Call this after changing RadarMgr.IsTelescopeMode. It restarts the zoom clock, moves the
    /// orbit centre, aims the camera from there at the current aim point, snaps the camera into
    /// place, and resets the FOV to the animation's base. simulateTarget must be refreshed before
    /// dir and CameraFollow use it.
    /// </summary>
    public void UpdateTelescopeMode()
    {
        canScopeScale = true;
        Camera cam = Camera.main;
        scopeScaleStarttime = Time.time;

        UpdateSimulateTarget();
        //将相机朝向瞄准的点
        Vector3 dir = (GetEndPos() - simulateTarget).normalized;
        cam.transform.forward = dir;

        CameraFollow();
        if (RadarMgr.Inst.IsTelescopeMode)
        {//进入瞄准镜
            cam.fieldOfView = scopeAnimateParams.targetFOV;   //渐变
        }
        else
        {//退出瞄准镜

            cam.fieldOfView = scopeAnimateParams.targetFOV;
        }
    }
    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {

    }
    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (cameraOribitParams.target)
        {

            // Example: a 100 px drag on a 1000 px wide screen at speed 1 turns 36 degrees.
            float rotationYAxis = delta.x / Screen.width * 360 * cameraOribitParams.ySpeed;
            float rotationXAxis = delta.y / Screen.height * 360 * cameraOribitParams.xSpeed;

            //绕圈转动
            orbitCamera.RotateAround(simulateTarget, Vector3.up, rotationYAxis);

            //计算上翻，下翻角度                
            float cameraRotationX = orbitCamera.eulerAngles.x - rotationXAxis;
            // Maps pitch into -180..180 so that negative limits work: 350 becomes -10.
            if (cameraRotationX > 180)
                cameraRotationX -= 360;

            float clampedX = Mathf.Clamp(cameraRotationX, cameraOribitParams.yMinLimit, cameraOribitParams.yMaxLimit);

            //如果不在范围那么就不应用y旋转
            if (clampedX > cameraOribitParams.yMinLimit && clampedX < cameraOribitParams.yMaxLimit)
            {
                // Pitches around the orbit centre only while strictly inside the limits. At a
                // limit the pitch is set directly instead, which turns the camera in place rather
                // than moving it around the centre.
                orbitCamera.RotateAround(simulateTarget, orbitCamera.transform.right, -rotationXAxis);
            }
            else
            {
                orbitCamera.eulerAngles = new Vector3(clampedX, orbitCamera.eulerAngles.y, orbitCamera.eulerAngles.z);
            }
            //强制z轴为0，防止翻转
            Vector3 euler = orbitCamera.eulerAngles;
            euler.z = 0;
            orbitCamera.rotation = Quaternion.Euler(euler);
        }
    }
    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {

    }
}
