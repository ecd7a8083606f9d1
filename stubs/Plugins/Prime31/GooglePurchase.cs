// Stands in for Prime31's GooglePurchase (one purchase reported by billing).
namespace Prime31
{
    /// <summary>
    /// Its state enum has only Purchased; Prime31's also has Canceled and Refunded.
    /// </summary>
    public class GooglePurchase
    {
        public enum GooglePurchaseState
        {
            Purchased
        }

        public string orderId { get; internal set; }

        public string productId { get; internal set; }

        public GooglePurchaseState purchaseState { get; internal set; }

        public string originalJson { get; internal set; }

        public string signature { get; internal set; }

        public override string ToString()
        {
            return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseState: {2}", productId, orderId, purchaseState);
        }
    }
}
