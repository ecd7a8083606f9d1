using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The VIP offers read from "seniorAccount": a JSON list of objects with "index", the diamond
/// "price" and the days "day" it lasts.
/// </summary>
public class SeniorAccountCfgData : ISeniorAccountCfgData, ICfgData
{
    private readonly List<SeniorAccountItem> _items = new List<SeniorAccountItem>();

    public void LoadConfig()
    {
        _items.Clear();
        List<object> elements = Json.Deserialize(ConfigDataHelper.ReadFileContent("seniorAccount")) as List<object>;
        foreach (var element in elements)
        {
            var dic = element as Dictionary<string, object>;
            var item = new SeniorAccountItem();
            item.Index = DataUtil.TryGetInt(dic, "index", 0);
            item.Price = DataUtil.TryGetString(dic, "price", "0");
            item.Day = DataUtil.TryGetInt(dic, "day", 0);
            item.Title = LanguageManager.GetValue("SeniorAccount_" + item.Index);
            item.Icon = "IAP_SeniorAccount_" + item.Index;
            item.Currency = "Icon_Diamond";
            _items.Add(item);
        }
    }

    /// <summary>
    /// Returns null for an unknown index.
    /// </summary>
    public SeniorAccountItem GetSeniorAccountItem(int index)
    {
        return _items.Find(item => item.Index == index);
    }

    public List<SeniorAccountItem> GetAllSeniorAccountItem()
    {
        return _items;
    }
}
