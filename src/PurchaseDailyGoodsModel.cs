/// <summary>
/// Kinds of goods in the daily selection shop; the page's Type holds one of them as an int.
/// </summary>
public class PurchaseDailyGoodsModel
{
    public enum ItemType
    {
        Chest,
        Metal,
        Blueprint
    }
}
