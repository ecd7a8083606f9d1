/*
 * Estimates a tank's signed forward speed, its acceleration and its yaw rate from frame-to-frame
 * changes of its transform. It uses these values to drive the exhaust and track-roll effects
 * through an effect controller. BindEffectCtrl supplies the controller and the entity and resets
 * the baselines. Until an entity is bound, or while its proxy is dead, Update does nothing. Each
 * frame the speeds are measured first, because both effect methods read them.
 */
using UnityEngine;

public class TankMotionWatcher:MonoBehaviour
{
    ITankEffectCtrl effectCtrl;
    Vector3 lastPosition = Vector3.zero;
    Vector3 lastEulerAngle = Vector3.zero;
    public float Speed
    {
        get;
        private set;
    }
    public float Acceleration
    {
        get;
        private set;
    }
    float currentRotateSpeed;

    float wheelMoveDelta_R;
    float wheelMoveDelta_L;


    Transform myTrans;
    ObjectEntity entity;
   

    public void BindEffectCtrl(ITankEffectCtrl effectCtrl,ObjectEntity entity)
    {
        this.effectCtrl = effectCtrl;
        this.entity = entity;
        myTrans = transform;
        ResetData();
    }
    void ResetData()
    {
        Speed = 0f;
        Acceleration = 0f;
        lastPosition = myTrans.position;
        lastEulerAngle = Vector3.zero;

        currentRotateSpeed = 0;
        wheelMoveDelta_R = 0;
        wheelMoveDelta_L = 0;
    }
	// Use this for initialization
	void Start () {
        ResetData();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (entity == null || !entity.Proxy.IsAlive) 
        {
            return;
        }
        EvaluateMoveSpeed();
        EvaluateRotateSpeed();

        MakeExhaustEffect();
        MakeWheelEffect();
	}

    void EvaluateMoveSpeed()
    {
        Vector3 currentPos = myTrans.position;
        // A zero frame time, such as while paused, would divide by zero, so only the baseline is
        // resynced.
        if (Time.deltaTime <= 0f)
        {
            lastPosition = currentPos;
            return;
        }
        Vector3 delta = (currentPos - lastPosition);
        Vector3 forward = myTrans.TransformDirection(Vector3.forward);

        // The sign comes from the direction of motion: movement against the facing direction gives
        // a negative speed.
        bool isMoveForward = Vector3.Dot(forward, delta) >= 0;
        float v = delta.magnitude / Time.deltaTime;
        v *= isMoveForward ? 1 : -1;
        // Smoothing plus derived acceleration, for example: Speed 0, moved 0.5 forward in 0.02s
        // gives raw 25, smoothed 5, and Acceleration (5-0)/0.02 = 250.
        v = Mathf.Lerp(Speed, v, 0.2f);
        Acceleration = (v - Speed) / Time.deltaTime;

        Speed = v;
        lastPosition = currentPos;
    }
    void EvaluateRotateSpeed()
    {
        Vector3 currentEulerAngle = myTrans.eulerAngles;
        if (Time.deltaTime <= 0f)
        {
            lastEulerAngle = currentEulerAngle;
            return;
        }
        // Both angles are folded into 0–360 and the shortest signed difference is taken. Going
        // from 350 to 10 gives 370-350 = +20. Going from 10 to 350 gives 340, which is over 180,
        // so it becomes -20.
        float lastY = MathUtil.PruneAngleTo_0_360(lastEulerAngle.y);
        float currentY = MathUtil.PruneAngleTo_0_360(currentEulerAngle.y);

        if (currentY < lastY)
        {
            currentY += 360;
        }
        
        float deltaY = currentY - lastY;

        if (deltaY > 180)
        {
            deltaY = -(360 - deltaY);
        }
        currentRotateSpeed = deltaY / Time.deltaTime;
        lastEulerAngle = currentEulerAngle;
    }

    void MakeExhaustEffect()
    {
        if (effectCtrl != null)
        {
            // The particle always plays, with a fixed normal velocity of 0.1; only the smoothed
            // speed varies.
            bool isPlayParticle = true;
            float v = this.Speed;

            float normalVelocity = 0.1f;
            effectCtrl.UpdateExhaust(isPlayParticle, normalVelocity, v);
        }
    }
    
    
    
    void MakeWheelEffect()
    {
        float speed = currentRotateSpeed;
        float delta_R = 0.0f;
        float delta_L = 0.0f;
        const float LEFT_RIGHT_RATIO = 0.1f;
        const float OPPOSITE_EFFECT_RATIO = 0.5f;

        // Turning drives the two tracks in opposite directions, and forward speed adds equally to
        // both. At 90°/s with a frame time of 0.02 and Speed 2, right = -0.18+1 = 0.82 and left =
        // 0.18+1 = 1.18.
        delta_R += -(speed) * Time.deltaTime * LEFT_RIGHT_RATIO;
        delta_L += (speed) * Time.deltaTime * LEFT_RIGHT_RATIO;

        delta_R += Speed * OPPOSITE_EFFECT_RATIO;
        delta_L += Speed * OPPOSITE_EFFECT_RATIO;


        // Normally the track value eases toward its target by 2×deltaTime per frame, which is 0.04
        // at 50fps. When the target is near zero, the factor 0.9 lets the tracks stop almost at
        // once.
        float halfTurn_R = Time.deltaTime * 2;
        if (Mathf.Abs(delta_R) < 0.01f) 
        {
            halfTurn_R = 0.9f;
        }
        float halfTurn_L = Time.deltaTime * 2;
        if (Mathf.Abs(delta_L) < 0.01f)
        {
            halfTurn_L = 0.9f;
        }
        wheelMoveDelta_R = Mathf.Lerp(wheelMoveDelta_R, delta_R, halfTurn_R);
        wheelMoveDelta_L = Mathf.Lerp(wheelMoveDelta_L, delta_L, halfTurn_L);

        if (effectCtrl != null)
        {
            effectCtrl.UpdateTrackRoll(WheelSide.Right,wheelMoveDelta_R);
            effectCtrl.UpdateTrackRoll(WheelSide.Left, wheelMoveDelta_L);

            effectCtrl.UpdateTackParticle(WheelSide.Right, wheelMoveDelta_R, Speed);
            effectCtrl.UpdateTackParticle(WheelSide.Left, wheelMoveDelta_L, Speed);
        }
    }
    
}
