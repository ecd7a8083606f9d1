using UnityEngine;

/// <summary>
/// 碰撞信息
/// </summary>
public class AITankCollisionInfo
{
    public AITankCollisionInfo()
    {

    }

    /// <summary>
    /// 最近一次碰撞的时间戳
    /// </summary>
    public float time;

    /// <summary>
    /// 碰撞次数
    /// </summary>
    public int count;

    /// <summary>
    /// 碰到的对象
    /// </summary>
    public GameObject otherObj;

    public override string ToString()
    {
        // otherObj must be set before this is called, because its name is read directly.
        return string.Format("[AITankCollisionInfo: time={0}, count={1}, otherObj={2}]", time, count, otherObj.name);
    }
}
