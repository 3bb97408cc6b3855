// Stand-in for the Prime31 Google IAB plugin: GoogleIAB, GoogleIABManager's events, GooglePurchase, GoogleSkuInfo
// (global, as the game calls them). A purchase answers unpaid unless a test marks it paid (Prime31.StandIn.MarkPaid).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	// Bought and not yet consumed.
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB stand-in: purchase " + sku);
		if (owned.Exists(p => p.productId == sku))
			GoogleIABManager.Raise(() => GoogleIABManager.purchaseFailed, "Item already owned: " + sku);
		else if (Prime31.StandIn.TakePaid(sku)) {
			GooglePurchase purchase = new GooglePurchase(sku, "stand-in." + Guid.NewGuid().ToString("N"));
			owned.Add(purchase);
			GoogleIABManager.Raise(() => GoogleIABManager.purchaseSucceeded, purchase);
		} else
			GoogleIABManager.Raise(() => GoogleIABManager.purchaseFailed, "Payment not completed: " + sku);
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB stand-in: consume " + sku);
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
			GoogleIABManager.Raise(() => GoogleIABManager.consumeFailed, "Item not owned: " + sku);
		else {
			owned.Remove(purchase);
			GoogleIABManager.Raise(() => GoogleIABManager.consumeSucceeded, purchase);
		}
	}

	internal static void Reset() { owned.Clear(); }
}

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

	// The handlers of a scene that is gone (Prime31.StandIn.Reset).
	internal static void Unsubscribe()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
	}

	// The events the stand-in raises, delivered on the engine's main loop to the handlers there then.
	internal static Action<GooglePurchase> purchaseSucceeded { get { return purchaseSucceededEvent; } }
	internal static Action<string> purchaseFailed { get { return purchaseFailedEvent; } }
	internal static Action<GooglePurchase> consumeSucceeded { get { return consumePurchaseSucceededEvent; } }
	internal static Action<string> consumeFailed { get { return consumePurchaseFailedEvent; } }

	internal static void Raise<T>(Func<Action<T>> handlers, T arg)
	{
		UnityEngine.StandIn.Engine.Post(() => { Action<T> handler = handlers(); if (handler != null) handler(arg); });
	}
}

public class GooglePurchase
{
	internal GooglePurchase(string productId, string orderId)
	{
		this.productId = productId;
		this.orderId = orderId;
	}

	public string productId { get; private set; }
	public string orderId { get; private set; }

	public override string ToString() { return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId; }
}

public class GoogleSkuInfo
{
}

namespace Prime31
{
	// For tests: the payments the player made. Each mark pays for one purchase of that sku.
	public static class StandIn
	{
		static readonly List<string> paid = new List<string>();

		public static void MarkPaid(string sku) { paid.Add(sku); }

		// Drops every unused mark, every owned, unconsumed purchase and every handler subscribed so far (a new
		// scene's components subscribe again).
		public static void Reset()
		{
			paid.Clear();
			GoogleIAB.Reset();
			GoogleIABManager.Unsubscribe();
		}

		internal static bool TakePaid(string sku) { return paid.Remove(sku); }
	}
}
