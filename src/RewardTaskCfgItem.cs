/// <summary>
/// One task of a reward activity: reach targetAmount of targetType to claim reward.
/// </summary>
public class RewardTaskCfgItem
{
    public string targetType;

    public int targetAmount;

    public string reward;

    public override string ToString()
    {
        return string.Format("[RewardTaskCfgItem: targetType={0}, targetAmount={1}, reward={2}]", targetType, targetAmount, reward);
    }
}
