/// <summary>
/// Supplies the base class with dailyFFRwd as its config file name.
/// </summary>
public class DailyFestivalFightRwdCfgData : CommonActivityFightRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "dailyFFRwd";
    }
}
