using System;
using System.Collections.Generic;

/// <summary>
/// The game's purchase entry. A purchase goes to the store backend only when the server has
/// enabled purchases (IAPEnable, from the login reply) and the store supports billing; otherwise
/// the matching event fires. The backend is Google Play.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    private readonly IIAP _iap;

    public bool IAPEnable { get; set; }

    public IAPPurchaseState IAPPurchaseState { get; set; }

    public event Action OnIAPDisableEvent;

    public event Action OnIAPNotSupportedEvent;

    public IAPManager()
    {
        _iap = MonoSingletonAC<IAPManagerGooglePlay>.Inst;
    }

    public void RequestProductData(List<string> productIds)
    {
        _iap.RequestProductData(productIds);
    }

    public void PurchaseProduct(string productId, int quantity = 1)
    {
        if (!IAPEnable)
        {
            if (OnIAPDisableEvent != null)
            {
                OnIAPDisableEvent();
            }
            return;
        }
        if (!_iap.BillingSupported())
        {
            if (OnIAPNotSupportedEvent != null)
            {
                OnIAPNotSupportedEvent();
            }
            return;
        }
        _iap.PurchaseProduct(productId, quantity);
    }

    public void VerificationSuccess(string receiptId, string productId, bool test)
    {
        _iap.VerificationSuccess(receiptId, productId, test);
    }

    public void VerificationFailed(string receiptId, string productId, bool test)
    {
        _iap.VerificationFailed(receiptId, productId, test);
    }
}
