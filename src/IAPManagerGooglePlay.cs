/*
 * Implements IIAP over Google Play billing as a singleton that survives scene loads. It subscribes
 * to GoogleIABManager events in Construct and unsubscribes in Release. RequestProductData stores
 * the product ids, and when billing support is reported the inventory is queried for them. A
 * successful query updates configured prices, replays purchases already owned, and marks billing
 * as supported. Purchases set the shared IAPManager state and forward the receipt to the server,
 * and VerificationSuccess, called from outside, consumes the product.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;

public class IAPManagerGooglePlay : MonoSingletonAC<IAPManagerGooglePlay>, IIAP
{
	/// <summary>
	/// Becomes true only after an inventory query succeeds, not when billing support is first
	/// reported.
	/// </summary>
	private bool _billingSupported;
	private List<string> _allProductIds;
	private List<GoogleSkuInfo> _skus;

	protected override void Construct()
	{
		DontDestroyOnLoad(gameObject);
		GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;

		// Signatures are verified automatically, and init with the public key starts the
		// connection whose result raises one of the billing events.
		GoogleIAB.setAutoVerifySignatures(true);
		GoogleIAB.enableLogging(false);
		GoogleIAB.init(GooglePublicKey.PublicKey);
	}

	public bool BillingSupported()
	{
		return _billingSupported;
	}

	/// <summary>
	/// Only stores the ids; BillingSupportedEvent queries the inventory only if they are already
	/// set.
	/// </summary>
	public void RequestProductData(List<string> productIds)
	{
		_allProductIds = productIds;
	}

	private void BillingSupportedEvent()
	{
		Debugger.Log("BillingSupportedEvent");
		if (_allProductIds != null) GoogleIAB.queryInventory(_allProductIds.ToArray());
	}

	private void BillingNotSupportedEvent(string error)
	{
		Debugger.Log("BillingNotSupportedEvent :" + error);
		_billingSupported = false;
	}

	private void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debugger.LogForever("QueryInventorySucceededEvent : " + MiniJSON.Json.Serialize(purchases) + "\n" + MiniJSON.Json.Serialize(skus));
		_skus = skus;
		foreach (GoogleSkuInfo skuInfo in skus)
		{
			CfgDataCollection.GetIapCfgData().UpdateProductPrice(skuInfo.productId, skuInfo.price);
		}
		foreach (GooglePurchase purchase in purchases)
		{
			// Purchases reported as Purchased are passed through PurchaseSucceededEvent again so
			// the server receives them, but only for requested ids.
			if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)//Aready pruchased
			{
				Debugger.Log("Purchased : " + purchase.productId);
				if (_allProductIds.Contains(purchase.productId)) PurchaseSucceededEvent(purchase);
			}
		}
		_billingSupported = true;
	}

	private void QueryInventoryFailedEvent(string error)
	{
		_billingSupported = false;
		Debugger.Log("QueryInventoryFailedEvent :" + error);
	}

	public void PurchaseProduct(string productIdentifier, int quantity = 1)
	{
		GoogleIAB.purchaseProduct(productIdentifier, Identifys.UserId);
		Singleton<IAPManager>.Inst.IAPPurchaseState = IAPPurchaseState.PurchaseStarted;
	}

	private void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debugger.LogForever("PurchaseSucceededEvent : " + purchase);
		Debugger.LogForever("PurchaseSucceededEvent : " + purchase.originalJson);
		Debugger.LogForever("PurchaseSucceededEvent : " + purchase.signature);
		Singleton<IAPManager>.Inst.IAPPurchaseState = IAPPurchaseState.PurchaseSuccessful;
		// The receipt goes to the server first; analytics run inside try so their errors cannot
		// affect the purchase flow.
		Server.Inst.HandRequest("InAppPurchase_GooglePlay", purchase.originalJson, purchase.signature, purchase.orderId);
		try
		{
			foreach (var skuInfo in _skus)
			{
				if (skuInfo.productId == purchase.productId)
				{
					var item = CfgDataCollection.GetIapCfgData().GetIapProduct(purchase.productId);
					// The regex keeps only digits and dots, so for example "$1,299.99" becomes
					// "1299.99".
					GameAnalysis.ChargeRequest(item, purchase.orderId, Convert.ToDouble(Regex.Replace(skuInfo.price, "[^\\d.\\d]", string.Empty)), skuInfo.priceCurrencyCode, item.ZS, GameConfig.ChannelId);
					break;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	private static void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debugger.LogForever("PurchaseCompleteAwaitingVerificationEvent : " + purchaseData);
		Debugger.LogForever("PurchaseCompleteAwaitingVerificationEvent : " + signature);
	}

	public void VerificationSuccess(string receiptId, string productId, bool test)
	{
		Debugger.Log("VerificationSuccess : " + productId + " test : " + test);
		GoogleIAB.consumeProduct(productId);
		// Test purchases are consumed but not reported as charges.
		if (!test) StartCoroutine(GameAnalysis.ChargeSuccess(receiptId));
	}

	/// <summary>
	/// Without VerificationSuccess the product is never consumed here.
	/// </summary>
	public void VerificationFailed(string receiptId, string productId, bool test)
	{
	}

	private static void PurchaseFailedEvent(string error, int respon)
	{
		Singleton<IAPManager>.Inst.IAPPurchaseState = IAPPurchaseState.PurchaseFailed;
		Debugger.Log("PurchaseFailedEvent : " + error + " respon : " + respon);
	}

	private static void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debugger.Log("ConsumePurchaseSucceededEvent : " + purchase.productId);
	}

	private static void ConsumePurchaseFailedEvent(string error)
	{
		Debugger.Log("ConsumePurchaseFailedEvent : " + error);
	}

	public void FinishPurchase()
	{
	}

	/// <summary>
	/// Unbinds the billing service after unsubscribing every handler added in Construct.
	/// </summary>
	protected override void Release()
	{
		GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
		GoogleIAB.unbindService();
	}
}
