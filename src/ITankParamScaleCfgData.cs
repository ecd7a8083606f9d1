/// <summary>
/// Declares lookup of a tank's parameter scale values by tank id.
/// </summary>
public interface ITankParamScaleCfgData : ICfgData
{
    TankParamScale GetTankParamScale(int tankId);
}
