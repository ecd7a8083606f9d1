/// <summary>
/// Purchase stages: started, then successful or failed.
/// </summary>
public enum IAPPurchaseState
{
    PurchaseStarted,
    PurchaseSuccessful,
    PurchaseFailed
}
