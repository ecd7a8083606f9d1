/// <summary>
/// Declares lookup of a tank's physical parameters by tank id.
/// </summary>
public interface ITankPhysicalParamCfgData : ICfgData
{
    TankPhysicalParam GetTankPhysicalParam(int tankId);
}
