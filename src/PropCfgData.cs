using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Battle props read from "propData": a JSON list of objects with id, type, unlock level "lv",
/// effect "eff" and its value "ev", "sustain", cooling time "cd", uses per battle "cnt", and the
/// prices "p" and "ap" written "ZS|10".
/// </summary>
public class PropCfgData : IPropCfgData, ICfgData
{
    private readonly List<PropCfgItem> _items = new List<PropCfgItem>();

    public void LoadConfig()
    {
        _items.Clear();
        List<object> elements = Json.Deserialize(ConfigDataHelper.ReadFileContent("propData")) as List<object>;
        foreach (var element in elements)
        {
            var dic = element as Dictionary<string, object>;
            var item = new PropCfgItem();
            item.id = DataUtil.TryGetInt(dic, "id", 0);
            item.propType = DataUtil.TryGetEnum<PropType>(dic, "type");
            item.unlockLevel = DataUtil.TryGetInt(dic, "lv", 0);
            item.effect = DataUtil.TryGetEnum<PropEffect>(dic, "eff");
            item.effectValue = DataUtil.TryGetFloat(dic, "ev", 0);
            item.sustain = DataUtil.TryGetFloat(dic, "sustain", 0);
            item.coolingTime = DataUtil.TryGetFloat(dic, "cd", 0);
            item.usageCount = DataUtil.TryGetInt(dic, "cnt", 0);
            item.price = DataUtil.ParseCost(DataUtil.TryGetString(dic, "p", string.Empty));
            item.advPrice = DataUtil.ParseCost(DataUtil.TryGetString(dic, "ap", string.Empty));
            _items.Add(item);
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public PropCfgItem GetPropCfgItem(int propId)
    {
        return _items.Find(item => item.id == propId);
    }

    public List<PropCfgItem> GetPropCfgItems(PropType propType)
    {
        return _items.FindAll(item => item.propType == propType);
    }
}
