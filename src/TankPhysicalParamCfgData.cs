/// <summary>
/// Maps tank ids to physical parameters from a scriptable asset loaded by LoadConfig. An
/// unconfigured tank falls back to the entry with id 0 and logs an error naming the tank; if that
/// entry is also absent, the indexer throws.
/// </summary>
public class TankPhysicalParamCfgData : ITankPhysicalParamCfgData, ICfgData
{
    private TankPhysicalParamData _data;

    public TankPhysicalParamCfgData()
    {
    }

    public void LoadConfig()
    {
        this._data = Loader.ScriptableConfigLoader<TankPhysicalParamData>("TankPhysicalParamData");
    }

    public TankPhysicalParam GetTankPhysicalParam(int tankId)
    {
        TankPhysicalParam defaultValue = null;
        if (!this._data.TankDatas.TryGetValue(tankId, out defaultValue))
        {
            defaultValue = this._data.TankDatas[0];
            Debugger.LogErrorFormat("坦克 {0} 未配置物理参数值,使用缺省参数!", new object[] { tankId });
        }
        return defaultValue;
    }
}
