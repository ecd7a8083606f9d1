/*
 * IAPManager passes product requests and verification results straight through, but calls
 * PurchaseProduct only after IAPEnable is set and BillingSupported returns true.
 */
using System.Collections.Generic;

/// <summary>
/// A store's billing backend behind IAPManager.
/// </summary>
public interface IIAP
{
    /// <summary>
    /// A false result makes IAPManager raise OnIAPNotSupportedEvent instead of purchasing.
    /// </summary>
    bool BillingSupported();

    void RequestProductData(List<string> productIds);

    void PurchaseProduct(string productIdentifier, int quantity = 1);

    void VerificationSuccess(string receiptId, string productId, bool test);

    void VerificationFailed(string receiptId, string productId, bool test);
}
