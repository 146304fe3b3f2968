// Stands in for Prime31's Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): it answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The billing service. There is no store on this machine: every purchase answers
/// purchaseFailedEvent (user cancelled) and queryInventory answers that nothing is owned. Answers
/// come through GoogleIABManager's events on the next frame.
/// </summary>
public class GoogleIAB
{
	/// <summary>
	/// Test hook, null in play: nothing in the game or start sets it. A test may set it to answer a
	/// purchase itself: it gets (sku, developerPayload) and returns the purchase to report as
	/// bought, or null to let the purchase fail.
	/// </summary>
	public static Func<string, string, GooglePurchase> testPurchaseAnswer;

	/// <summary>Response code sent with a purchase that the user cancelled; its message carries it too, as the
	/// game's failure handler (CSDataCenter.OnPurchaseFailed) looks for it there.</summary>
	public const int RESPONSE_USER_CANCELED = -1005;

	/// <summary>Response code sent when the service is not bound (init not called).</summary>
	public const int RESPONSE_BILLING_UNAVAILABLE = 3;

	private static bool s_bound;
	// Purchases reported as bought and not yet consumed.
	private static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();

	/// <summary>Binds the service; billingSupportedEvent follows.</summary>
	public static void init(string publicKey)
	{
		s_bound = true;
		PluginCallbacks.Post(GoogleIABManager.RaiseBillingSupported);
	}

	public static void unbindService()
	{
		s_bound = false;
	}

	/// <summary>Answers queryInventorySucceededEvent with the purchases owned (none in play) and no sku details.</summary>
	public static void queryInventory(string[] skus)
	{
		if (!s_bound)
		{
			PluginCallbacks.Post(() => GoogleIABManager.RaiseQueryInventoryFailed("Billing service is not set up: call init first."));
			return;
		}

		List<GooglePurchase> purchases = new List<GooglePurchase>(s_owned);
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		PluginCallbacks.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos));
	}

	/// <summary>Answers purchaseFailedEvent: no purchase can be made here.</summary>
	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!s_bound)
		{
			PluginCallbacks.Post(() => GoogleIABManager.RaisePurchaseFailed("Billing service is not set up: call init first.", RESPONSE_BILLING_UNAVAILABLE));
			return;
		}

		GooglePurchase bought = testPurchaseAnswer != null ? testPurchaseAnswer(sku, developerPayload) : null;
		if (bought == null)
		{
			PluginCallbacks.Post(() => GoogleIABManager.RaisePurchaseFailed("User canceled the purchase of " + sku + ". (response: " + RESPONSE_USER_CANCELED + ")", RESPONSE_USER_CANCELED));
			return;
		}

		s_owned.Add(bought);
		PluginCallbacks.Post(() =>
		{
			GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(bought.originalJson, bought.signature);
			GoogleIABManager.RaisePurchaseSucceeded(bought);
		});
	}

	/// <summary>Consumes an owned purchase of sku; fails when none is owned.</summary>
	public static void consumeProduct(string sku)
	{
		GooglePurchase owned = s_owned.Find(p => p.productId == sku);
		if (!s_bound || owned == null)
		{
			PluginCallbacks.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku));
			return;
		}

		s_owned.Remove(owned);
		PluginCallbacks.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(owned));
	}
}

/// <summary>The billing service's answers, as events.</summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

/// <summary>A purchase as the store reports it.</summary>
public class GooglePurchase
{
	public string productId { get; set; }
	public string orderId { get; set; }
	public string signature { get; set; }
	/// <summary>The purchase's JSON as the store signed it (packageName, productId, purchaseToken, ...).</summary>
	public string originalJson { get; set; }

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId);
	}
}

/// <summary>A product's details as the store reports them.</summary>
public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string title { get; set; }
	public string description { get; set; }
	public string price { get; set; }
	public string priceCurrencyCode { get; set; }

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2} {3}", productId, title, price, priceCurrencyCode);
	}
}
