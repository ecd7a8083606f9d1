/// <summary>
/// Supplies "sumConsumeRwd" as the config file name for the inherited resource-reward config.
/// </summary>
public class SumConsumeRwdCfgData : CommonActivityResRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "sumConsumeRwd";
    }
}
