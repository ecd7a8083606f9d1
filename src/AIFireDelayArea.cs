/// <summary>
/// AI开火散布的随机区间，AITankEntity.Fire2Target在[min, max]内取值
/// </summary>
public struct AIFireDelayArea
{
    public float min;
    public float max;

    /// <summary>
    /// AIParamMgr builds it with max fixed at 1 and min from 0 to 0.7.
    /// </summary>
    public AIFireDelayArea(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
