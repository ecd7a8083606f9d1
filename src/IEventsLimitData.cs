/// <summary>
/// Current festival package and festival tank package, with no time argument.
/// </summary>
public interface IEventsLimitData : ICfgData
{
    FestivalPackage GetActivePeriod();

    FestivalTankPackage GetActiveFestivalTankPackage();
}
