/// <summary>
/// Entry requirements for an AI state: three integer target conditions and a distance window from
/// MinDistance to MaxDistance, set by the constructor and still writable afterwards.
/// </summary>
public class AIStateEnterCond
{
    public AIStateEnterCond(int needTarget, int needTargetExposed, int needCanAttackTarget, float minDistance, float maxDistance)
    {
        NeedTarget = needTarget;
        NeedTargetExposed = needTargetExposed;
        NeedCanAttackTarget = needCanAttackTarget;
        MinDistance = minDistance;
        MaxDistance = maxDistance;
    }

    public int NeedTarget { get; set; }
    public int NeedTargetExposed { get; set; }
    public int NeedCanAttackTarget { get; set; }
    public float MinDistance { get; set; }
    public float MaxDistance { get; set; }
}
