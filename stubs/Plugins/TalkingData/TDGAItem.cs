// Stands in for TalkingData Game Analytics' TDGAItem: item purchases are not sent.
public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
    }
}
