// Stands in for the Google Play billing plugin. Billing is supported and nothing is ever paid: a
// purchase asked for fails as unpaid. Only a test's own call (CompletePurchase) makes one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo {}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { StandIns.Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }

	internal static void InventoryLoaded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		StandIns.Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
	}

	internal static void PurchaseFailed(string error) { StandIns.Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }

	internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
}

public static class GoogleIAB
{
	static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();

	internal static void Reset() { s_Owned.Clear(); }

	public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

	/// <summary>Answers with the products asked for and those of them that were bought.</summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			infos.Add(new GoogleSkuInfo());
		GoogleIABManager.InventoryLoaded(s_Owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0), infos);
	}

	/// <summary>The purchase flow opens and is left unpaid.</summary>
	public static void purchaseProduct(string sku)
	{
		EngineHost.Record("billing", "purchase of " + sku + " asked: unpaid");
		GoogleIABManager.PurchaseFailed("User canceled: " + sku + " was not paid");
	}

	/// <summary>For a test only: the store reports the product paid.</summary>
	public static void CompletePurchase(string sku)
	{
		GooglePurchase purchase = new GooglePurchase { productId = sku };
		s_Owned.Add(purchase);
		GoogleIABManager.PurchaseSucceeded(purchase);
	}
}
