/*
 * Drives a tracked vehicle built on WheelColliders. Each physics step, Engine measures speed and
 * forward acceleration and gives the left and right wheels different motor torque, which is how
 * the vehicle skid-steers. Steering then adds yaw torque, and Braking sets brake torque on every
 * collider. Engine must run first, because Steering and Braking read the reversing flag and
 * lastVelocity that it has just set. Each frame, the wheel models are snapped to their suspension
 * contact points and spun from collider rpm, the track textures are scrolled, and the gears copy
 * the rotation of the centre wheel. Nothing in this class writes gasInput, brakeInput or
 * steerInput.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Makes sure InitRigidbody's GetComponent&lt;Rigidbody&gt;() finds a body.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class DemoTankControl : MonoBehaviour {
    // Car components.
    Rigidbody rigid;
    /// <summary>
    /// Its localPosition, scaled per axis by this object's local scale, becomes the rigidbody
    /// centre of mass.
    /// </summary>
    public Transform COM;
    /// <summary>
    /// Index i pairs with wheelModelTransform_L[i] and trackBoneTransform_L[i]. SetupWheelData
    /// indexes the model array without a length check, so that array must be at least this long.
    /// </summary>
    public WheelCollider[] wheelColliders_L;// 负责移动和网页事例的左右履带都有
    public WheelCollider[] wheelColliders_R;

    // Wheel models.
    public Transform[] wheelModelTransform_L;
    public Transform[] wheelModelTransform_R;

    /// <summary>
    /// May be shorter than the collider array; wheels past its end get a null bone, and UpdateWheel
    /// skips them.
    /// </summary>
    public Transform[] trackBoneTransform_L;
    public Transform[] trackBoneTransform_R;

    /// <summary>
    /// Each gear's localRotation is set to the centre wheel's rotation around X on the same side.
    /// </summary>
    public Transform[] uselessGearTransform_L;
    public Transform[] uselessGearTransform_R;
   
    // Input to car engine.
    private List<WheelCollider> allWheelColliders = new List<WheelCollider>();
    /// <summary>
    /// Positive drives forward. A negative value below 1 m/s of forward speed sets reversing. The
    /// value is also the Lerp factor for wheel damping, where Mathf.Lerp clamps it to 0..1.
    /// </summary>
    public float gasInput;
    public float brakeInput;
    public float steerInput;

    // Engine.
    bool reversing;
    float acceleration;
    float lastVelocity;
    /// <summary>
    /// Yaw acceleration per unit of steerInput. ForceMode.Acceleration ignores mass.
    /// </summary>
    public float steerTorque = 5f;

    public float engineTorque = 3500;

    public float brakeTorque = 5000f;

    /// <summary>
    /// Compared with speed, which is realSpeed times 3, not metres per second.
    /// </summary>
    public float maxSpeed = 60f;

    /// <summary>
    /// Height of a track bone above the wheel's ground contact point.
    /// </summary>
    public float trackOffset = 0.025f;
    /// <summary>
    /// Evaluated at the scaled speed; scales the forward motor torque.
    /// </summary>
    public AnimationCurve engineTorqueCurve;
    float engineRPM;
    float smoothRPM;
    /// <summary>
    /// realSpeed times 3. Used for the speed limits and the torque curve.
    /// </summary>
    float speed;// 视觉上的速度
    float realSpeed;// 真实的速度
    /// <summary>
    /// Offsets accumulate across frames and are wrapped into [0,1) by UpdateTrackTexture.
    /// </summary>
    protected Vector2 leftTrackTextureOffset = Vector2.zero;
    protected Vector2 rightTrackTextureOffset = Vector2.zero;
    
    // Effects.
    public GameObject leftTrackMesh; // 显示履带滚动的
    public GameObject rightTrackMesh;

    float trackScrollSpeedMultiplier = 1f;
    /// <summary>
    /// Filled by SetupWheelData. rotationValue persists here between frames.
    /// </summary>
    List<WheelData> leftWheelData = new List<WheelData>();
    List<WheelData> rightWheelData = new List<WheelData>();
    /// <summary>
    /// These fields hold the Space-key measurement state: start position, start time, and whether a
    /// start has been recorded.
    /// </summary>
    Vector3 trs_lastPosition = Vector3.zero;
    int trs_Flag;
    float trs_lastTime;

    /// <summary>
    /// InitWheelColliders and SetupWheelData need the inspector arrays, so both must finish before
    /// the first Update or FixedUpdate.
    /// </summary>
    void Start () {
        InitRigidbody();
        InitWheelColliders();
        SetupWheelData();
    }

    void Update () {
        Inputs ();
        WheelModelsAlign ();
        AnimateGears ();
        TestRecordSpeedUpdate();

    }
    
    /// <summary>
    /// Engine sets reversing and lastVelocity, which Steering and Braking read later in the same
    /// step.
    /// </summary>
    void FixedUpdate () {
        Engine ();
        Steering ();
        Braking ();
        HandleMovementException();
    }

    void InitRigidbody()
    {
        rigid = GetComponent<Rigidbody>();
        // Caps spin at 5 rad/s.
        rigid.maxAngularVelocity = 5f;
        // Example: COM at (0,-0.5,0.2) with a local scale of 2 on every axis gives a centre of
        // mass of (0,-1,0.4).
        rigid.centerOfMass = new Vector3(
            COM.localPosition.x*transform.localScale.x,
            COM.localPosition.y*transform.localScale.y,
            COM.localPosition.z*transform.localScale.z
        );
    }

    // 添加到mount
    void InitWheelColliders()
    {
        // Left colliders come first, then right; IsAnyWheelGrounded and Braking walk this combined
        // list.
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
                wheelTransform = wheelModelTransform_L[i],
                rotationValue = 0,
                boneTransform = trackBoneTransform_L.Length > i ? trackBoneTransform_L[i] : null,
                col = wheelColliders_L[i]
            };
            leftWheelData.Add(oneWheelData);
        }
        
        for (int i = 0; i < wheelColliders_R.Length; i++)
        {
            WheelData oneWheelData = new WheelData()
            {
                wheelTransform = wheelModelTransform_R[i],
                rotationValue = 0,
                boneTransform = trackBoneTransform_R.Length > i ? trackBoneTransform_R[i] : null,
                col = wheelColliders_R[i]
            };
            rightWheelData.Add(oneWheelData);
        }
    }

    void Inputs()
    {
        
    }
    
    void Engine () {
        // Transform velocity into local space.
        var localVelocity = transform.InverseTransformDirection(rigid.velocity);
        // Check if the car is reversing.
        if(gasInput < 0 && localVelocity.z < 1) {
            // Example: gasInput -1 while moving forward at 3 m/s does not count as reversing, so
            // the forward branch of ApplyMotorTorque clamps throttle to 0 and only steering torque
            // remains.
            reversing = true;
        }
        else {
            reversing = false;
        }
        // Record speed.
        realSpeed = rigid.velocity.magnitude;
        speed = realSpeed*3f;
        // Calculate how much the car is accelerating (while not factoring in time).
        acceleration = (localVelocity.z - lastVelocity) / Time.fixedDeltaTime;
        lastVelocity = localVelocity.z;
        // Use the acceleration to fake (emulate) traction.
        rigid.drag = Mathf.Clamp(acceleration / 30f, 0f, 1f);
        // Calculate engine's RPM.
        smoothRPM = CalculateSmoothRpm();
        // Eases toward the two-side average rpm plus ±50 of random jitter, at a rate of twice the
        // fixed step.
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
        // The car is pointing down (reversing), steer in opposite direction.
        if (!reversing)
        {
            // Yaw torque is added only while some wheel touches ground and the yaw rate is below 1
            // rad/s. Reversing flips its sign so that steering matches the driving direction.
            if (IsAnyWheelGrounded())
            {
                if (Mathf.Abs(rigid.angularVelocity.y) < 1f)
                {
                    rigid.AddRelativeTorque(Vector3.up * steerInput * steerTorque, ForceMode.Acceleration);
                }
            }
           
        }
        else
        {
            if (IsAnyWheelGrounded())
            {
                if (Mathf.Abs(rigid.angularVelocity.y) < 1f)
                {
                    rigid.AddRelativeTorque((-Vector3.up * steerInput * steerTorque), ForceMode.Acceleration);
                }
            }
        }
        
    }

    void HandleMovementException()
    {
    }

    /// <summary>
    /// Returns false for an empty collider list.
    /// </summary>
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
    /// Any one of five conditions sets torque to 0: forward slip above 1, speed above maxSpeed,
    /// |rpm| above 1000, reversing above a scaled speed of 55, or an airborne wheel. Going forward,
    /// each side's factor is clamp(clamp(gas,0,1) ± steer, -1, 1). Example: gas 0 with steer 1
    /// gives left +1 and right -1, a pivot turn; gas 1 with steer -1 gives left 0 and right 1.
    /// </summary>
    void ApplyMotorTorque (WheelCollider wc, float torque, bool leftSide) {
        WheelHit hit;
        wc.GetGroundHit(out hit);
        // Check if wheels are not slipping , we don't want to give the car more traction , that it can handle
        if (Mathf.Abs(hit.forwardSlip) > 1f) {
            torque = 0;
        }
        // 限制速度
        if (speed > maxSpeed) {
            torque = 0;
        }
        // Limit the revving sound.
        if (Mathf.Abs(wc.rpm) > 1000) {
            torque = 0;
        }
        // Limit the reversing speed.
        if(reversing && speed > 55){
            torque = 0;
        }
        if (!wc.isGrounded) {
            torque = 0;
        }
        

        // The throttle is pressed down (no reverse).
        if(!reversing) {
            // Left & right (A/D) Wheel Collider seperation bellow... >

            if (leftSide) {
                wc.motorTorque = torque * Mathf.Clamp(Mathf.Clamp(gasInput,0,1) + Mathf.Clamp(steerInput,-1,1), -1 , 1) * engineTorqueCurve.Evaluate(speed); // left wheels accelerate , right brakes
            }
            else {
                wc.motorTorque = torque * Mathf.Clamp(Mathf.Clamp(gasInput,0,1) + Mathf.Clamp(-steerInput,-1,1), -1 , 1) * engineTorqueCurve.Evaluate(speed); // right wheels accelerate , left brakes
            }

        } else {
            // Reverse drive ignores steerInput and scales by brakeInput, so both sides get the
            // same torque.
            wc.motorTorque = -torque * brakeInput;
        }
    }

    /// <summary>
    /// A per-collider chain where the first match wins. brakeInput above 0.1 brakes fully, unless
    /// reversing, in which case the brake is released so reverse torque can work. Idle input gets a
    /// light 10. Forward throttle while rolling backward faster than 1 m/s brakes fully; &amp;&amp;
    /// binds tighter than ||. Anything else releases the brakes.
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
                ApplyBrakeTorque(allWheelColliders[i], 10f); // A little bit of inertia , only when not accelerating
            }

            // Moving forward, but acceleration is a lot lower then the velocity , losing traction.
            else if (reversing && gasInput>0.1f || lastVelocity<-1f && gasInput>0.1f)
            {
                ApplyBrakeTorque(oneCol, brakeTorque);
            }
            // Preventing rolling.
            else
            {
                ApplyBrakeTorque(oneCol, 0);
            }
        }
    }

    /// <summary>
    /// Overwrites brakeTorque, so the last value set in a step is the one that applies.
    /// </summary>
    void ApplyBrakeTorque (WheelCollider wc, float brake) {
        wc.brakeTorque = brake;
    }
    
    // 让轮胎对齐
    void WheelModelsAlign () {
        // Track scrolling reads collider rpm, not the model rotations set just above.
        for (int i = 0; i < rightWheelData.Count; i++)
        {
            UpdateWheel(rightWheelData[i]);
        }
        for (int i = 0; i < leftWheelData.Count; i++)
        {
            UpdateWheel(leftWheelData[i]);
        }
        UpdateTrackTexture(leftTrackMesh, leftWheelData, ref leftTrackTextureOffset);
        UpdateTrackTexture(rightTrackMesh, rightWheelData, ref rightTrackTextureOffset);
    }

    /// <summary>
    /// The offset grows by dt × average rpm × multiplier / 120 and wraps at 1. Example: 60 rpm with
    /// dt 0.02 moves it 0.01 per frame.
    /// </summary>
    void UpdateTrackTexture(GameObject tackObj, List<WheelData> wheelDatas ,ref Vector2 lastTrackTextureOffset)
    {
        if (tackObj == null)
        {
            return;
        }
        var dtTime = Time.deltaTime;
        var leftSpeed = CalculateSmoothRpm(wheelDatas);
        // 每分钟360度 这个地方是速度
        lastTrackTextureOffset.x = Mathf.Repeat(lastTrackTextureOffset.x + (dtTime * leftSpeed) * trackScrollSpeedMultiplier / 120f, 1f);
        tackObj.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", lastTrackTextureOffset);
        tackObj.GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", lastTrackTextureOffset);
    }

    /// <summary>
    /// Casts down from the collider centre over (suspension + radius) × yScale. A hit on this
    /// vehicle's own hierarchy counts as a miss, because Physics.Raycast reports only the nearest
    /// hit.
    /// </summary>
    void UpdateWheel(WheelData wheelData)
    {
        RaycastHit hit;
        float yScale = transform.localScale.y;
        var wheelCol = wheelData.col;
        var wheelTransform = wheelCol.transform;
        var wheelModelTransform = wheelData.wheelTransform;
        var wheelBoneTransform = wheelData.boneTransform;
        
        Vector3 colCenterPoint = wheelTransform.TransformPoint(wheelCol.center);

        if (Physics.Raycast(colCenterPoint, -wheelTransform.up, out hit,
               ( wheelCol.suspensionDistance + wheelCol.radius) * yScale) && hit.transform.root != transform)
        {
            // The wheel centre sits one radius above the contact point; the bone sits trackOffset
            // above it.
            wheelModelTransform.position = hit.point + (wheelTransform.up * wheelCol.radius) * yScale;
            if (wheelBoneTransform != null)
            {
                wheelBoneTransform.position = hit.point + (wheelTransform.up * trackOffset) * yScale;
            }
            
        }
        // 悬挂充分伸展
        else
        {
            // With no ground in reach, the wheel hangs at full suspension travel and the bone sits
            // just above where the tread would touch.
            wheelModelTransform.position = colCenterPoint - wheelTransform.up * wheelCol.suspensionDistance * yScale;
            if (wheelBoneTransform != null)
            {
                wheelBoneTransform.position = colCenterPoint - wheelTransform.up * ((wheelCol.suspensionDistance + wheelCol.radius) - trackOffset) * yScale;
            }
        }
        // Rotate the wheels.
        wheelModelTransform.rotation = wheelTransform.rotation * Quaternion.Euler(wheelData.rotationValue, 0, 0);
        // rpm × 360 / 60 gives degrees per second; 100 rpm is 600°/s. The increment comes after
        // the rotation is applied, so the model shows last frame's angle.
        wheelData.rotationValue += wheelCol.rpm * 6f * Time.deltaTime;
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

    void AnimateGears()
    {
        float leftRotationValue = GetCenterWheelRotationValue(leftWheelData);
        float rightRotationValue = GetCenterWheelRotationValue(rightWheelData);
        for (int i = 0; i < uselessGearTransform_R.Length; i++)
        {
            uselessGearTransform_R[i].localRotation = Quaternion.Euler(rightRotationValue, 0, 0);
        }
        for (int i = 0; i < uselessGearTransform_L.Length; i++)
        {
            uselessGearTransform_L[i].localRotation = Quaternion.Euler(leftRotationValue, 0, 0);
        }
    }

    float GetCenterWheelRotationValue(List<WheelData> dataList)
    {
        float result = 0;
        if (dataList.Count > 0)
        {
            // floor(count/2): 4 wheels picks index 2, and 5 wheels picks the true middle, index 2.
            int index = Mathf.FloorToInt(dataList.Count * 0.5f);
            result = dataList[index].rotationValue;
        }
        return result;
    }

    // 空格键，记录的真实的平均速度(m/s)
    void TestRecordSpeedUpdate()
    {
        // The first Space records a start point and sets the flag to 1. Every later press logs the
        // straight-line distance, the real time elapsed (unaffected by timeScale) and their ratio,
        // always measured from that first start, since the flag never goes back to 0.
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
        GUI.TextField(new Rect(0,0,300,30), "移动速速：" + rigid.velocity.magnitude);
        GUI.TextField(new Rect(0,30,300,30), "加速速：" + acceleration);
        GUI.TextField(new Rect(0,60,300,30), "轮胎转速：（转/分）" + smoothRPM);
        // Folds the X angle so that 350 and 10 both show as 10.
        GUI.TextField(new Rect(0,90,300,30), "水平倾角：" + (transform.eulerAngles.x >180 ?( 360-transform.eulerAngles.x) : transform.eulerAngles.x));
        GUI.TextField(new Rect(0,120,300,30), "坦克旋转速度：" + rigid.angularVelocity.magnitude);

    }
}
