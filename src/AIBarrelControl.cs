/*
 * Turns a tank barrel's local pitch toward a world target, or back to its rest angle, at a fixed
 * rate each frame. Init takes the barrel from AITankControl, builds a helper transform beside it
 * and reads the tilt bounds. AimAt or RecoverBarrel then sets IsAiming, and each Update moves the
 * real barrel's local X angle toward the helper's clamped angle. IsAiming turns false once the
 * barrel reaches the target angle, and nothing moves while AITankControl is missing or StopRunning
 * is set.
 */
using UnityEngine;

public class AIBarrelControl : MonoBehaviour, IAIBarrelControl
{
    public bool IsAiming { get; private set; }

    /// <summary>
    /// Only Init sets this; until then Update skips BarrelUpdate, whose transforms would still be
    /// null.
    /// </summary>
    private bool isInited = false;
    /// <summary>
    /// Helper created by CreateSimulateObjs. LookAt is applied to it so the target pitch can be
    /// read without turning the real barrel.
    /// </summary>
    private Transform simulateBarrel;
    private Transform barrel;
    private float targetBarrelLocalAngleX;
    private Vector3 targetPosition;
    private bool isRecovering = false;
    private AITankControl aiTankControl;
    private float barrelEOA;                         // 炮管仰角范围
    private float barrelDOA;                         // 炮管俯角范围

    #region 编辑器字段
    /// <summary>
    /// 当前上下移动速度
    /// </summary>
    private float barrelVertiSpeed = 26;
    #endregion

    void Update()
    {
        if (aiTankControl == null || aiTankControl.StopRunning)
            return;
        if (isInited)
        {
            BarrelUpdate();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="aiTankControl"></param>
    public void Init(AITankControl aiTankControl)
    {
        this.aiTankControl = aiTankControl;
        barrel = aiTankControl.Barrel;

        CreateSimulateObjs();

        IsAiming = false;
        isRecovering = false;
        isInited = true;

        // The minimum tilt is offset by 360, so a negative minimum becomes an angle near 360. For
        // example, -10 gives 350, which matches the 0 to 360 range that localEulerAngles reports.
        barrelEOA = 360f + aiTankControl.TankEntity.BarrelTiltMin;
        barrelDOA = aiTankControl.TankEntity.BarrelTiltMax;

        this.enabled = true;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Shutdown()
    {
        StopAim();
        this.enabled = false;
    }

    public void AimAt(Vector3 position)
    {
        this.targetPosition = position;
        IsAiming = true;
        isRecovering = false;
    }

    public void StopAim()
    {
        IsAiming = false;
        isRecovering = false;
    }

    /// <summary>
    /// 恢复炮管角度
    /// </summary>
    public void RecoverBarrel()
    {
        // Recovery goes through the aiming path, so IsAiming must be true as well. Otherwise
        // BarrelUpdate returns before it reads isRecovering.
        isRecovering = true;
        IsAiming = true;
    }
    void CreateSimulateObjs()
    {
        // The helper shares the barrel's parent and local pose, so its local angles are in the
        // same frame as the barrel's. Each Init call creates a new helper object.
        simulateBarrel = new GameObject("simulateBarrel").transform;
        simulateBarrel.parent = barrel.parent;
        simulateBarrel.localPosition = barrel.localPosition;
        simulateBarrel.localRotation = barrel.localRotation;
    }

    void BarrelUpdate()
    {
        if (!IsAiming)
            return;
        if (isRecovering)
        {
            // Identity local rotation makes the rest pitch zero, and that pitch then goes through
            // the same clamp as an aimed pitch.
            simulateBarrel.localRotation = Quaternion.identity;
        }
        else
        {
            // Only the X (pitch) of the helper's local Euler angles is used below; the barrel
            // keeps its own Y and Z.
            simulateBarrel.LookAt(targetPosition);
        }

        // 限定角度范围
        // 先处理好正负度数
        float curX = simulateBarrel.localEulerAngles.x;
        float max = barrelEOA;
        float min = barrelDOA;
        // The helper's pitch is passed to MathUtil.ClampAngle with the two tilt bounds from Init,
        // the elevation one first.
        targetBarrelLocalAngleX = MathUtil.ClampAngle(curX, max, min);

        Vector3 localEulerAngles = barrel.localEulerAngles;
        // 180度转化
        localEulerAngles.x = MathUtil.PruneAngleTo_0_360(localEulerAngles.x);
        // Puts both angles on the same side of the 0/360 seam so the difference takes the short
        // way. Example: with the barrel at 10 and the target at 350, the barrel becomes 370,
        // deltaAngle is -20, and the barrel turns 20 degrees down instead of 340 up.
        if (localEulerAngles.x < 180 && targetBarrelLocalAngleX > 180)
            localEulerAngles.x += 360;
        else if (targetBarrelLocalAngleX < 180 && localEulerAngles.x > 180)
            targetBarrelLocalAngleX += 360;

        //下一帧移动后的位置
        float deltaAngle = targetBarrelLocalAngleX - localEulerAngles.x;
        float speed = barrelVertiSpeed;

        // 移动
        float frameMoveAngle = Time.deltaTime * speed;
        // At 26 degrees per second and a 0.02 s frame, the barrel moves 0.52 degrees. Each branch
        // clamps to the target so the barrel never passes it.
        if (deltaAngle > 0)
        {
            //光标在投影的上面
            localEulerAngles.x = localEulerAngles.x + frameMoveAngle;
            if (localEulerAngles.x > targetBarrelLocalAngleX)
            {
                localEulerAngles.x = targetBarrelLocalAngleX;
            }
        }
        else if (deltaAngle < 0)
        {
            //光标在投影的下面
            localEulerAngles.x = localEulerAngles.x - frameMoveAngle;
            if (localEulerAngles.x < targetBarrelLocalAngleX)
            {
                localEulerAngles.x = targetBarrelLocalAngleX;
            }
        }
        barrel.localRotation = Quaternion.Euler(localEulerAngles);

        // 停止瞄准
        if (Mathf.Abs(deltaAngle) < 0.001f)
        {
            // deltaAngle was measured before this frame's step, so aiming ends on the frame after
            // the barrel arrives, when the remaining gap is under 0.001 degrees.
            IsAiming = false;
        }
    }

}
