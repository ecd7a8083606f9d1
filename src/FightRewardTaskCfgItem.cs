/// <summary>
/// A battle task that may only count battles fought under a limit, e.g. limitType "TK-ID" with a
/// tank id as limitValue.
/// </summary>
public class FightRewardTaskCfgItem : RewardTaskCfgItem
{
    public string limitType;

    public object limitValue;

    public override string ToString()
    {
        return string.Format("[FightRewardTaskCfgItem: targetType={0}, targetAmount={1}, reward={2}, limitType={3}, limitValue={4}]", targetType, targetAmount, reward, limitType, limitValue);
    }
}
