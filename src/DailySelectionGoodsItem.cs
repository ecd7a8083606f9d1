/// <summary>
/// Holds one daily-selection shop slot: its k1 and k2 values, amount, price and purchase flag,
/// printable for logging.
/// </summary>
public class DailySelectionGoodsItem
{
    public int slot;
    public string k1;
    public object k2;
    public int amount;   //1~4
    public Cost price;
    public bool isPurchased;   

    public override string ToString()
    {
        return string.Format("[DailySelectionGoodsItem: slot={0}, k1={1}, k2={2}, amount={3}, price={4}, isPurchased={5}]", slot,
            k1, k2, amount, price, isPurchased);
    }
}
