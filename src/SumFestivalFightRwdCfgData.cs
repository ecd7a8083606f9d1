/// <summary>
/// Supplies "sumFFRwd" as the config file name for the inherited fight-reward config.
/// </summary>
public class SumFestivalFightRwdCfgData : CommonActivityFightRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "sumFFRwd";
    }
}
