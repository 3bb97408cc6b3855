// Stand-in for the Unibill plugin: Unibiller (global, as the game calls it) with the items of the game's
// Resources/unibillInventory.json; a purchase answers unpaid unless a test marks it paid (Unibill.StandIn.MarkPaid).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string localizedTitle { get; internal set; }
	public string localizedDescription { get; internal set; }
	public string isoCurrencySymbol { get; internal set; }
	public decimal priceInLocalCurrency { get; internal set; }
	public string localizedPriceString { get; internal set; }
	public bool AvailableToPurchase { get; internal set; }
}

public static class Unibiller
{
	static PurchasableItem[] items = new PurchasableItem[0];
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static PurchasableItem[] AllPurchasableItems { get { return items; } }

	// Reads the inventory (the given JSON, or the unibillInventory.json resource when null):
	// {"items":[{"id","name","title","description","currency","price","priceString"}]}. No items is a critical error.
	public static void Initialise(string inventoryJson)
	{
		if (inventoryJson == null) {
			TextAsset asset = Resources.Load("unibillInventory.json") as TextAsset;
			inventoryJson = asset == null ? null : asset.text;
		}
		List<PurchasableItem> read = new List<PurchasableItem>();
		Hashtable inventory = MiniJSON.jsonDecode(inventoryJson) as Hashtable;
		ArrayList list = inventory == null ? null : inventory["items"] as ArrayList;
		if (list != null)
			foreach (object entry in list) {
				Hashtable item = entry as Hashtable;
				if (item == null || !(item["id"] is string))
					continue;
				read.Add(new PurchasableItem {
					Id = (string)item["id"], name = item["name"] as string ?? (string)item["id"],
					localizedTitle = item["title"] as string ?? "", localizedDescription = item["description"] as string ?? "",
					isoCurrencySymbol = item["currency"] as string ?? "",
					priceInLocalCurrency = item["price"] is double ? (decimal)(double)item["price"] : 0m,
					localizedPriceString = item["priceString"] as string ?? "", AvailableToPurchase = true
				});
			}
		items = read.ToArray();
		UnibillState state = items.Length == 0 ? UnibillState.CRITICAL_ERROR : UnibillState.SUCCESS;
		Debug.Log("Unibill stand-in: " + items.Length + " items");
		UnityEngine.StandIn.Engine.Post(() => { if (onBillerReady != null) onBillerReady(state); });
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("Unibill stand-in: purchase " + (item == null ? "null" : item.Id));
		if (item != null && Unibill.StandIn.TakePaid(item)) {
			int count;
			purchaseCounts.TryGetValue(item.Id, out count);
			purchaseCounts[item.Id] = count + 1;
			Unibill.PurchaseEvent done = new Unibill.PurchaseEvent(item, "stand-in receipt " + item.Id + " " + (count + 1));
			UnityEngine.StandIn.Engine.Post(() => { if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(done); });
		} else {
			Unibill.PurchaseFailedEvent failed = new Unibill.PurchaseFailedEvent(item, "Payment not completed");
			UnityEngine.StandIn.Engine.Post(() => { if (onPurchaseFailed != null) onPurchaseFailed(failed); });
		}
	}

	// Nothing was bought outside this run, so there is nothing to restore.
	public static void restoreTransactions()
	{
		UnityEngine.StandIn.Engine.Post(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
	}

	// The handlers of a scene that is gone (Unibill.StandIn.Reset).
	internal static void Unsubscribe()
	{
		onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return item != null && purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}
}

namespace Unibill
{
	public class PurchaseEvent
	{
		internal PurchaseEvent(PurchasableItem item, string receipt)
		{
			PurchasedItem = item;
			Receipt = receipt;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		internal PurchaseFailedEvent(PurchasableItem item, string reason)
		{
			PurchasedItem = item;
			Reason = reason;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public string Reason { get; private set; }
	}

	// For tests: the payments the player made. Each mark pays for one purchase of that item (by id or name).
	public static class StandIn
	{
		static readonly List<string> paid = new List<string>();

		public static void MarkPaid(string idOrName) { paid.Add(idOrName); }

		// Drops every unused mark and every handler subscribed so far (a new scene's components subscribe again).
		public static void Reset()
		{
			paid.Clear();
			Unibiller.Unsubscribe();
		}

		internal static bool TakePaid(PurchasableItem item)
		{
			return paid.Remove(item.Id) || paid.Remove(item.name);
		}
	}
}
