/*
 * Drives a tracked vehicle like a skid-steer, taking its centre of mass and wheel colliders from a
 * PlayerTankHierarchyKeeper on the same object. InitData then overrides the mass, torques and
 * speed limits. Inputs turns negative gas into brakeInput and passes steer and gas to
 * RadarMgr.Inst. FixedUpdate runs Engine, Steering and Braking in that order, because the later
 * two read the reversing flag that Engine sets. Steering also measures the real yaw rate into
 * currentRotateSpeed, and the per-frame wheel update adds it to each wheel's spin so the wheels
 * turn during pivots. The accumulated spin of each side's centre wheel is handed to every child
 * WheelModelCtl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Makes sure InitRigidbody's GetComponent&lt;Rigidbody&gt;() finds a body.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class DemoTankControl_SeperateWheel : MonoBehaviour {
    // Car components.
    Rigidbody rigid;
    /// <summary>
    /// COM and both collider arrays are assigned in CheckRequisiteVal, not in the inspector.
    /// </summary>
    Transform COM;
    WheelCollider[] wheelColliders_L;// 负责移动和网页事例的左右履带都有
    WheelCollider[] wheelColliders_R;
    // Input to car engine.
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    
    // Engine.
    bool reversing;
    float acceleration;
    float lastVelocity;
    float engineRPM;
    float smoothRPM;
    /// <summary>
    /// In m/s; compared directly against maxMovingSpeed and maxReversingSpeed, and used as the
    /// torque-curve input.
    /// </summary>
    public float realSpeed; // 实时的线速度
    /// <summary>
    /// In degrees per second. Under scheme 0 it is measured from the change in yaw each step; under
    /// scheme 1 it is the commanded rate.
    /// </summary>
    public float currentRotateSpeed;

    /// <summary>
    /// Chooses which texture offset component, X or Y, the track scroll moves.
    /// </summary>
    public TrackScrollMeshAxis trackScrollMeshAxis;// 履带运动轴线
    
    // 需要轮胎移动轮胎运动的
    private List<WheelCollider> allWheelColliders = new List<WheelCollider>();
    protected Vector2 leftTrackTextureOffset = Vector2.zero;
    protected Vector2 rightTrackTextureOffset = Vector2.zero;
    
    public float trackScrollSpeedMultiplier = 1f;
    /// <summary>
    /// Filled by SetupWheelData. rotationValue and rotationDeltaValue are updated every frame.
    /// </summary>
    public List<WheelData> leftWheelData = new List<WheelData>();
    public List<WheelData> rightWheelData = new List<WheelData>();
    
    public float steerTorque = 5f;

    public float engineTorque = 3500;
    public float brakeTorque = 5000f;
    
    public float trackOffset = 0.025f;
    // 转向解算
    public float maxRotateSpeed = 30;// 度
    public float maxMovingSpeed = 20;
    public float maxReversingSpeed = 10;
    public AnimationCurve engineTorqueCurve;
    /// <summary>
    /// Yaw at the previous physics step, seeded in InitData so the first measured delta is not
    /// taken from zero.
    /// </summary>
    private Vector3 lastEulerAngle = Vector3.zero;
    
    /// <summary>
    /// CheckRequisiteVal must come first, because InitRigidbody reads COM and the collider setup
    /// reads the arrays it fetches.
    /// </summary>
    void Start () {
        CheckRequisiteVal();
        InitRigidbody();
        InitData();
        InitWheelColliders();
        SetupWheelData();
    }

    private void CheckRequisiteVal()
    {
        // Start throws if no PlayerTankHierarchyKeeper is on this GameObject.
        var playerInfoND = GetComponent<PlayerTankHierarchyKeeper>();
        COM = playerInfoND.COM;
        wheelColliders_L = playerInfoND.WheelCollidersL;
        wheelColliders_R = playerInfoND.WheelCollidersR;
    }

    void Update () {
        Inputs ();
        WheelModelsAlign ();
        TestRecordSpeedUpdate();

    }

    void FixedUpdate () {
        Engine ();
        Steering ();
        Braking ();
    }

    void InitData()
    {
        lastEulerAngle = transform.eulerAngles;
        // Any inspector values for mass and the torques are replaced here. maxRotateSpeed comes to
        // 1176 / 4138 × 80.75 ≈ 22.95°/s. The speed limits are stored in m/s because they are
        // compared with realSpeed; 8.333 × 3.6 = 30 and 3.333 × 3.6 = 12.
        rigid.mass = 4138;// 4138kg  能自己平衡的最大质量倾角 
        engineTorque = 1176;
        brakeTorque = 27500;
        maxRotateSpeed = (engineTorque / rigid.mass) * 80.75f;
        // 一级 30km/h
        maxMovingSpeed = 8.333333f;
        // 倒退   12km/h
        maxReversingSpeed = 3.333333f;
    }
    void InitRigidbody()
    {
        // Runs after CheckRequisiteVal, so COM has been assigned before it is read.
        rigid = GetComponent<Rigidbody>();
        rigid.maxAngularVelocity = 5f;
        rigid.centerOfMass = new Vector3(
            COM.localPosition.x*transform.localScale.x,
            COM.localPosition.y*transform.localScale.y,
            COM.localPosition.z*transform.localScale.z
        );
    }

    // 添加到mount
    void InitWheelColliders()
    {
        for (int i = 0; i < wheelColliders_L.Length; i++)
        {
            allWheelColliders.Add(wheelColliders_L[i]);
        }
        for (int i1 = 0; i1 < wheelColliders_R.Length; i1++)
        {
            allWheelColliders.Add(wheelColliders_R[i1]);
        }
    }
    // 收集车轮轮数据
    void SetupWheelData()
    {
        // Clearing first means a second call rebuilds the lists instead of duplicating them.
        leftWheelData.Clear();
        rightWheelData.Clear();

        for (int i = 0; i < wheelColliders_L.Length; i++)
        {
            WheelData oneWheelData = new WheelData()
            {
                rotationValue = 0,
                rotationDeltaValue = 0,
                col = wheelColliders_L[i]
            };
            leftWheelData.Add(oneWheelData);
        }
        
        for (int i = 0; i < wheelColliders_R.Length; i++)
        {
            WheelData oneWheelData = new WheelData()
            {
                rotationValue = 0,
                rotationDeltaValue = 0,
                col = wheelColliders_R[i]
            };
            rightWheelData.Add(oneWheelData);
        }
        // Gathered once, so WheelModelCtl children added later are never updated.
        wheelModelCtls = GetComponentsInChildren<WheelModelCtl>();
    }
    WheelModelCtl[] wheelModelCtls;
    void Inputs()
    {
        var speedMPS = rigid.velocity.magnitude;
        // Only negative gas brakes. Example: gas -0.6 gives 0.6, and any positive gas gives 0.
        brakeInput = -Mathf.Clamp(gasInput, -1, 0);
        
        // Sends steer as X and gas as Y every frame.
        RadarMgr.Inst.PowerInput = new Vector2(steerInput, gasInput); 
    }
    
    void Engine () {
        // Transform velocity into local space.
        var localVelocity = transform.InverseTransformDirection(rigid.velocity);
        // Check if the car is reversing.
        if(gasInput < 0 && localVelocity.z < 1) {
            // Reversing needs negative gas and a forward speed below 1 m/s; faster forward motion
            // with negative gas brakes instead, through the brakeInput derived in Inputs.
            reversing = true;
        }
        else {
            reversing = false;
        }
        // Record speed.
        realSpeed = rigid.velocity.magnitude;
        // Calculate how much the car is accelerating (while not factoring in time).
        acceleration = (localVelocity.z - lastVelocity) / Time.fixedDeltaTime;
        // acceleration is the change in forward velocity divided by the fixed step; positive
        // values up to 30 m/s² raise drag linearly from 0 to 1.
        lastVelocity = localVelocity.z;
        // Use the acceleration to fake (emulate) traction.
        rigid.drag = Mathf.Clamp(acceleration / 30f, 0f, 1f);
        // Calculate engine's RPM.
        smoothRPM = CalculateSmoothRpm();
        engineRPM = Mathf.Lerp(engineRPM, smoothRPM + UnityEngine.Random.Range(-50f, 50f), Time.fixedDeltaTime * 2f);
        
        // Damping runs from 100 at zero throttle down to 0 at full throttle; negative gas also
        // gives 100.
        for (int i = 0; i < wheelColliders_L.Length; i++)
        {
            // Apply torque to motor.
            ApplyMotorTorque(wheelColliders_L[i], engineTorque, true);
            // Engine braking.
            wheelColliders_L[i].wheelDampingRate = Mathf.Lerp(100f, 0f, gasInput);
        }
        for (int i1 = 0; i1 < wheelColliders_R.Length; i1++)
        {
            // Apply torque to motor.
            ApplyMotorTorque(wheelColliders_R[i1], engineTorque, false);
            // Engine braking.
            wheelColliders_R[i1].wheelDampingRate = Mathf.Lerp(100f, 0f, gasInput);
        }
    }

    void Steering()
    {
        var rotationScheme = GetRotationScheme();
        if (rotationScheme == 0)
        {
            // angularVelocity is in rad/s, so the degree limit is converted; 22.95° is about 0.40
            // rad/s.
            var maxRotateSpeedRad = maxRotateSpeed * Mathf.Deg2Rad;
            // The car is pointing down (reversing), steer in opposite direction.
            if (!reversing)
            {
                if (IsAnyWheelGrounded())
                {
                    if (Mathf.Abs(rigid.angularVelocity.y) < maxRotateSpeedRad)
                    {
                        rigid.AddRelativeTorque(Vector3.up * steerInput * steerTorque, ForceMode.Acceleration);
                    }
                }

            }
            else
            {
                if (IsAnyWheelGrounded())
                {
                    if (Mathf.Abs(rigid.angularVelocity.y) < maxRotateSpeedRad)
                    {
                        rigid.AddRelativeTorque((-Vector3.up * steerInput * steerTorque), ForceMode.Acceleration);
                    }
                }
            }
        }
        else if(rotationScheme == 1)
        {
            // 如果正在发生碰撞
            if (rigid.angularVelocity.sqrMagnitude > 0.1f)
            {
                // Under scheme 1, rotation is left to physics while any angular velocity is
                // present.
                return;
            }
                
            // Gas of zero or more steers with +1; negative gas flips the direction.
            var targetRotateSpeed = maxRotateSpeed * steerInput * (gasInput >= 0?1 : -1);
            if (Mathf.Abs(currentRotateSpeed) > maxRotateSpeed)
            {
                currentRotateSpeed = currentRotateSpeed > 0? maxRotateSpeed : - maxRotateSpeed;
            }
            
            // We'll need to control the transitions ourselves
            float acceleration = 0;
            // When turning and the target is zero or on the other side, the rate changes at
            // 120°/s² instead of 40. Example: at 20°/s with a target of -22.95, a 0.02 s step
            // changes the rate by 2.4°/s.
            if (currentRotateSpeed != 0 && (targetRotateSpeed) * currentRotateSpeed <= 0)
            {
                acceleration = 120f;
            }
            else
            {
                acceleration = 40;
            }
            float currSpeed = currentRotateSpeed;
            // Steps toward the target and clamps, so the rate never overshoots.
            if (targetRotateSpeed > currentRotateSpeed)
            {
                currSpeed += acceleration * Time.fixedDeltaTime;
                if (currSpeed > targetRotateSpeed)
                {
                    currSpeed = targetRotateSpeed;
                }
            }
            else
            {
                currSpeed -= acceleration * Time.fixedDeltaTime;
                if (currSpeed < targetRotateSpeed)
                {
                    currSpeed = targetRotateSpeed;
                }
            }
            // Rotates the transform itself about its own up axis, outside the physics solver.
            transform.RotateAround(transform.position, transform.up, currSpeed * Time.fixedDeltaTime);
            currentRotateSpeed = currSpeed;
        }
        // 确定self真实的转弯（碰撞等导致的）
        if (rotationScheme == 0)
        {
            var currEulerAngle = transform.eulerAngles;
            var lastEulerAngleY = MathUtil.PruneAngleTo_0_360(lastEulerAngle.y);
            var currProEulerY = MathUtil.PruneAngleTo_0_360(currEulerAngle.y);
            // Adding 360 when the yaw wraps keeps the difference non-negative; values over 180 are
            // then taken as a turn the other way. Example: 359 to 1 gives 2°, which is 100°/s at a
            // 0.02 s step; 1 to 359 gives -2°.
            if (currProEulerY < lastEulerAngleY)
            {
                currProEulerY += 360;
            }
            var deltaDeg = currProEulerY - lastEulerAngleY;
            if (deltaDeg > 180)
            {
                deltaDeg = -(360 - deltaDeg);
            }
            // Measured from the real change in heading, so turns caused by collisions are included
            // as well as steering.
            currentRotateSpeed = deltaDeg / Time.fixedDeltaTime;
            lastEulerAngle = currEulerAngle;
        }
    }

    /// <summary>
    /// Returns the unsigned smallest difference, from 0 to 180. Example: 10 and 350 give 340,
    /// folded to 20.
    /// </summary>
    float CalcDeltaAngle(float src, float dst)
    {
        var windowDir = Mathf.Abs(src - dst);
        if (windowDir > 360)
        {
            windowDir %= 360;
        }

        if (windowDir > 180)
        {
            windowDir = 360 - windowDir;
        }

        return windowDir;
    }

    // 获取旋转转弯方式  0： 整体加速转弯  1：一侧加速转弯
    int GetRotationScheme()
    {
        // Always 0, so Steering and ApplyMotorTorque take the scheme 0 path.
        return 0;
    }

    bool IsAnyWheelGrounded()
    {
        for (int i = 0; i < allWheelColliders.Count ;i++)
        {
            var col = allWheelColliders[i];
            if (col.isGrounded)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Zeroes torque on slip above 1, realSpeed at or above maxMovingSpeed, |rpm| above 1000,
    /// reversing faster than maxReversingSpeed, or an airborne wheel. Reverse drive applies the
    /// full curve-scaled torque on both sides, whatever the gas magnitude.
    /// </summary>
    void ApplyMotorTorque (WheelCollider wc, float torque, bool leftSide) {
        WheelHit hit;
        wc.GetGroundHit(out hit);
        // Check if wheels are not slipping , we don't want to give the car more traction , that it can handle
        if (Mathf.Abs(hit.forwardSlip) > 1f) {
            torque = 0;
        }
        // 限制速度
        if (realSpeed >= maxMovingSpeed) {
            torque = 0;
        }
        // Limit the revving sound.
        if (Mathf.Abs(wc.rpm) > 1000) {
            torque = 0;
        }
        // Limit the reversing speed.
        if(reversing && realSpeed > maxReversingSpeed){
            torque = 0;
        }
        if (!wc.isGrounded) {
            torque = 0;
        }
        

        // The throttle is pressed down (no reverse).
        if(!reversing) {
            // Left & right (A/D) Wheel Collider seperation bellow... >
            var rotationScheme = GetRotationScheme();
            if (rotationScheme == 0)
            {
                if (leftSide) {
                    wc.motorTorque = torque * Mathf.Clamp(Mathf.Clamp(gasInput,0,1) + Mathf.Clamp(steerInput,-1,1), -1 , 1) * engineTorqueCurve.Evaluate(realSpeed); // left wheels accelerate , right brakes
                }
                else {
                    wc.motorTorque = torque * Mathf.Clamp(Mathf.Clamp(gasInput,0,1) + Mathf.Clamp(-steerInput,-1,1), -1 , 1) * engineTorqueCurve.Evaluate(realSpeed); // right wheels accelerate , left brakes
                }
            }
            else if (rotationScheme == 1)
            {
                // Scheme 1 drives both sides equally; turning is done by Steering.
                wc.motorTorque = torque * Mathf.Clamp(gasInput,0,1) * engineTorqueCurve.Evaluate(realSpeed);
            }

        } else {
            wc.motorTorque = -torque * engineTorqueCurve.Evaluate(realSpeed);
        }
    }

    /// <summary>
    /// Unlike the simpler controller, idle input applies the full brakeTorque of 27500, so the
    /// vehicle holds still.
    /// </summary>
    void Braking () {
        for (int i = 0; i < allWheelColliders.Count; i++)
        {
            WheelCollider oneCol = allWheelColliders[i];
            // Normal braking (S).
            if (brakeInput > 0.1f)
            {
                if (reversing)
                {
                    ApplyBrakeTorque(oneCol, 0);
                }
                else
                {
                    ApplyBrakeTorque(oneCol, brakeTorque);
                }
            }

            // Inertial, like engine braking.
            else if (gasInput<0.1f && Math.Abs(steerInput) <0.1f)
            {
                ApplyBrakeTorque(oneCol, brakeTorque);
            }

            // Moving forward, but acceleration is a lot lower then the velocity , losing traction.
            else if (reversing && gasInput>0.1f || lastVelocity<-1f && gasInput>0.1f)
            {
                ApplyBrakeTorque(oneCol, brakeTorque);
            }
            // Preventing rolling.
            else
            {
                // With forward throttle, any wheel still spinning backward, or a body still
                // rolling backward, is braked by itself; continue skips the release below.
                if (gasInput > 0)
                {
                    if (oneCol.rpm < -0.1f || lastVelocity < -0.1f)
                    {
                        ApplyBrakeTorque(oneCol, brakeTorque);
                        continue;
                    }
                }
                ApplyBrakeTorque(oneCol, 0);
            }
        }
    }

    void ApplyBrakeTorque (WheelCollider wc, float brake) {
        wc.brakeTorque = brake;
    }
    
    // 让轮胎对齐
    void WheelModelsAlign () {
        // The right side passes false and the left side passes true, which decides the sign of the
        // yaw-rate term in UpdateWheel.
        for (int i = 0; i < rightWheelData.Count; i++)
        {
            UpdateWheel(rightWheelData[i], false);
        }
        for (int i = 0; i < leftWheelData.Count; i++)
        {
            UpdateWheel(leftWheelData[i], true);
        }

        if (wheelModelCtls != null)
        {
            var leftRotationValue = GetCenterWheelRotationValue(leftWheelData);
            var rightRotationValue = GetCenterWheelRotationValue(rightWheelData);
            foreach (var oneCtl in wheelModelCtls)
            {
                // Entries that Unity reports as destroyed compare equal to null and are skipped.
                if (oneCtl != null)
                {
                    oneCtl.UpdateWheelRotation(leftRotationValue, rightRotationValue);
                }
            }
        }
    }

    /// <summary>
    /// The centre wheel's degrees this frame become arc length, 2πr × deg / 360. Example: a 0.3
    /// radius and 10° give about 0.052, which is negated, scaled by multiplier / 120, added to the
    /// chosen axis and wrapped into [0,1).
    /// </summary>
    void UpdateTrackTexture(GameObject tackObj, List<WheelData> wheelDatas, ref Vector2 lastTrackTextureOffset)
    {
        if (tackObj == null)
        {
            return;
        }
        
        // 履带的转速
        WheelData oneConf = GetCenterWheelData(wheelDatas);
        if (oneConf != null)
        {
            if (oneConf.col != null)
            {
                var col = oneConf.col;

                var deltaOffset = 2 * Mathf.PI * col.radius * oneConf.rotationDeltaValue / 360.0f; // 帧变化量

                if (trackScrollMeshAxis == TrackScrollMeshAxis.X)
                {
                    lastTrackTextureOffset.x = Mathf.Repeat(lastTrackTextureOffset.x + (-deltaOffset) * trackScrollSpeedMultiplier / 120f, 1f);
                }
                else if (trackScrollMeshAxis == TrackScrollMeshAxis.Y)
                {
                    lastTrackTextureOffset.y = Mathf.Repeat(lastTrackTextureOffset.y + (-deltaOffset) * trackScrollSpeedMultiplier / 120f, 1f);
                }
            }
        }
        
        tackObj.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", lastTrackTextureOffset);
        tackObj.GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", lastTrackTextureOffset);
    }

    /// <summary>
    /// Spin is rpm × 6 × dt plus five times the yaw rate × dt, added on the left and subtracted on
    /// the right. Example: a stationary 20°/s pivot at dt 0.02 turns the left wheels 2° and the
    /// right wheels -2°.
    /// </summary>
    void UpdateWheel(WheelData wheelData, bool isLeftSide)
    {
        // 平台的转弯
        var deltaValue = wheelData.col.rpm * 6f * Time.deltaTime;
        deltaValue += ((isLeftSide ? currentRotateSpeed : -currentRotateSpeed) * Time.deltaTime) * 5;
        wheelData.rotationDeltaValue = deltaValue;
        wheelData.rotationValue += deltaValue;
    }

    /// <summary>
    /// Averages only grounded wheels when any are grounded, otherwise all wheels. An empty list
    /// gives 0/0, which is NaN for floats.
    /// </summary>
    float CalculateSmoothRpm(List<WheelData> wheelDatas)
    {
        float result = 0;
        int count = 0;
        float totalGroundedSpeed = 0;
        float totalSpeed = 0;
        for (int i = 0; i < wheelDatas.Count; i++)
        {
            var col = wheelDatas[i].col;
            if (col.isGrounded)
            {
                count++;
                totalGroundedSpeed += col.rpm;
            }
            totalSpeed += col.rpm;
        }
        // 当轮子一个都没有着地的时候
        if (count == 0)
        {
            result = totalSpeed / wheelDatas.Count;
        }
        else
        {
            result = totalGroundedSpeed / count;
        }
        return result;
    }

    float CalculateSmoothRpm()
    {
        // left
        float leftAverage = CalculateSmoothRpm(leftWheelData);
        // right
        float rightAverage = CalculateSmoothRpm(rightWheelData);
        // Opposite sides cancel: left 100 and right -100 average to 0 during a pivot.
        return (leftAverage + rightAverage) * 0.5f;
    }

    float GetCenterWheelRotationValue(List<WheelData> dataList)
    {
        float result = 0;
        if (dataList.Count > 0)
        {
            int index = Mathf.FloorToInt(dataList.Count * 0.5f);
            result = dataList[index].rotationValue;
        }
        return result;
    }
    
    /// <summary>
    /// Picks index floor(count/2), or returns null for an empty list, which UpdateTrackTexture
    /// checks.
    /// </summary>
    WheelData GetCenterWheelData(List<WheelData> dataList)
    {
        if (dataList.Count > 0)
        {
            int index = Mathf.FloorToInt(dataList.Count * 0.5f);
            return dataList[index];
        }
        return null;
    }

    // 空格键，记录的真实的平均速度(m/s)
    Vector3 trs_lastPosition = Vector3.zero;
    /// <summary>
    /// These fields hold the Space-key measurement state: start position, start time, and whether a
    /// start has been recorded.
    /// </summary>
    int trs_Flag;
    float trs_lastTime;
    void TestRecordSpeedUpdate()
    {
        // The first press records a start. Every later press logs the distance, elapsed real time
        // and average speed from that same start, because the flag stays at 1.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
        {
            if (trs_Flag == 0)
            {
                trs_lastPosition = transform.position;
                trs_lastTime = Time.realtimeSinceStartup;
                trs_Flag = 1;
                Debug.LogWarning("记录开始");
            }
            else if(trs_Flag == 1)
            {
                Vector3 currPosition = transform.position;
                float totalTime = Time.realtimeSinceStartup - trs_lastTime;
                Vector3 sub3 = (currPosition - trs_lastPosition);
                float dis = sub3.magnitude;
                Debug.LogError("一共移动了距离：" + dis +  "  耗时：" + totalTime + " 平均速度：" + (dis / totalTime));
            }
        }
    }
    
    // 显示环境：
    public  bool displayGUI = true;
    void OnGUI()
    {
        if (!displayGUI)
        {
            return;
        }
        // Converts m/s to km/h by multiplying by 3.6.
        GUI.TextField(new Rect(0,0,300,30), "移动速速：(km/h)" + rigid.velocity.magnitude * 3.6f);
        GUI.TextField(new Rect(0,30,300,30), "加速速：" + acceleration);
        GUI.TextField(new Rect(0,60,300,30), "轮胎转速：（转/分）" + smoothRPM);
        GUI.TextField(new Rect(0,90,300,30), "水平倾角：" + (transform.eulerAngles.x >180 ?( 360-transform.eulerAngles.x) : transform.eulerAngles.x));
        // Shows the measured yaw rate in degrees per second, not rigid.angularVelocity.
        GUI.TextField(new Rect(0,120,300,30), "坦克旋转速度(度/秒)：" + currentRotateSpeed);
    }
}
