/// <summary>
/// Only the file name differs; parsing comes from the base class.
/// </summary>
public class DailyRechargeRwdCfgData : CommonActivityResRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "dailyRechargeRwd";
    }
}
