using UnityEngine;

/// <summary>
/// 驱动AI轮子转动
/// 现在只根据车子移动情况来驱动，以后可根据驱动轮子的力来驱动
/// </summary>
public class AIWheelModelCtl : MonoBehaviour 
{
    /// <summary>
    /// 哪个轮子
    /// </summary>
    public WheelSide wheelSide = WheelSide.Left;

    /// <summary>
    /// 轮子转动倍数
    /// </summary>
    public float wheelRotateSpeedScale = 5;

    /// <summary>
    /// 缓存Transform
    /// </summary>
    Transform myTrans;

    void Awake () 
    {
        myTrans = transform;
	}

    /// <summary>
    /// 更新轮子转动
    /// </summary>
    /// <param name="moveDeltaDis">车子这次移动了多少</param>
    public void UpdateWheelRotation(float moveDeltaDis)
    {
        // Turn angle is linear in distance moved; a negative distance spins the wheel backwards.
        myTrans.Rotate(Vector3.right * moveDeltaDis * wheelRotateSpeedScale, Space.Self);
    }

    void Start()
    {

    }
}
