/// <summary>
/// Supplies "sumRechargeRwd" as the config file name for the inherited resource-reward config.
/// </summary>
public class SumRechargeRwdCfgData : CommonActivityResRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "sumRechargeRwd";
    }
}
