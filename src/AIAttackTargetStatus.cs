/// <summary>
/// Snapshot of whether a target exists, is exposed and can be attacked, plus its distance, all
/// formatted into one string by ToString.
/// </summary>
public class AIAttackTargetStatus
{
    public bool hasTarget = false;
    public bool isTargetExplosed = false;
    public bool canCastTarget = false;
    public float dis2Target;

    public override string ToString()
    {
        return string.Format("[AIAttackTargetStatus: hasTarget={0}, isTargetExplosed={1}, canSeeTarget={2}, dis2Target={3}]", hasTarget, isTargetExplosed, canCastTarget, dis2Target);
    }
}
