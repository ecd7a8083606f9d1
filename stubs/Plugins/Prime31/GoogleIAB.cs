// Stands in for Prime31's Google Play billing plug-in: billing answers, but nothing is paid unless a test pays for the next purchase.
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        private static readonly List<GooglePurchase> Owned = new List<GooglePurchase>();

        private static GooglePurchase _paidByTest;

        /// <summary>
        /// Test hook: the next purchaseProduct succeeds with this order id and signature instead of
        /// failing unpaid.
        /// </summary>
        public static void PayNextPurchaseForTest(string orderId, string signature)
        {
            _paidByTest = new GooglePurchase { orderId = orderId, signature = signature };
        }

        public static void setAutoVerifySignatures(bool shouldVerify)
        {
        }

        public static void enableLogging(bool shouldEnable)
        {
        }

        /// <summary>
        /// Seconds the service takes to connect after init.
        /// </summary>
        private const float ConnectSeconds = 2f;

        /// <summary>
        /// Like the device service, support is reported once the service has connected, a moment
        /// after init.
        /// </summary>
        public static void init(string publicKey)
        {
            GoogleIABManager.Answer(GoogleIABManager.RaiseBillingSupported, ConnectSeconds);
        }

        /// <summary>
        /// Reports the purchases still owned (none unless a test paid one) and no store details.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>(Owned);
            GoogleIABManager.Answer(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            var purchase = _paidByTest;
            _paidByTest = null;
            if (purchase == null)
            {
                GoogleIABManager.Answer(() => GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " was not paid", 1));
                return;
            }
            purchase.productId = sku;
            purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
            purchase.originalJson = MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "orderId", purchase.orderId },
                { "productId", sku },
                { "purchaseState", 0 },
                { "developerPayload", developerPayload }
            });
            Owned.Add(purchase);
            GoogleIABManager.Answer(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
        }

        public static void consumeProduct(string sku)
        {
            var purchase = Owned.Find(p => p.productId == sku);
            if (purchase == null)
            {
                GoogleIABManager.Answer(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item " + sku + " is not owned"));
                return;
            }
            Owned.Remove(purchase);
            GoogleIABManager.Answer(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
        }

        public static void unbindService()
        {
        }
    }
}
