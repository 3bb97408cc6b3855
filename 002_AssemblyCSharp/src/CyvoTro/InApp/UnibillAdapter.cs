/*
 * Connects the game's coin store to Unibill. Start checks that an inventory resource exists,
 * subscribes the handlers, initialises Unibill and keeps its item list. InitPurchase finds the
 * item whose name matches a Purchase.Items value and starts its purchase. When a purchase
 * completes, onPurchased turns the item name back into the enum, adds the matching coins to
 * GameManager, saves the total under the Initial_coin key and logs a Flurry event. The other
 * handlers only log.
 */
using System;
using UnityEngine;

namespace CyvoTro.InApp
{
    /// <summary>
    /// Class implementing Unibiller Api's 
    /// </summary>
    public class UnibillAdapter : MonoBehaviour
    {

        private static UnibillAdapter sInstance;

        /// <summary>
        /// A copy of Unibiller.AllPurchasableItems taken in Start; it is null until then.
        /// </summary>
        private PurchasableItem[] items;

        public static UnibillAdapter Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = GameObject.FindObjectOfType<UnibillAdapter>();
                    if (sInstance != null) DontDestroyOnLoad(sInstance.gameObject);
                }
                return sInstance;
            }
        }

        void Awake()
        {
            if (sInstance == null) { sInstance = this; DontDestroyOnLoad(this); }
            else if (this != sInstance) { Destroy(this.gameObject); }
        }

        void Start()
        {
            // Ensure that an inventory has been defined before continuing.
            if (Resources.Load("unibillInventory.json") == null)
            {
                // Without the inventory resource, the object is deactivated and returns before
                // subscribing, so items stays null.
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                this.gameObject.SetActive(false);
                return;
            }

            // Handlers are attached before Initialise, so events raised during initialisation
            // reach them.
            Unibiller.onBillerReady += this.onBillerReady;
            Unibiller.onTransactionsRestored += this.onTransactionsRestored;
            Unibiller.onPurchaseFailed += this.onFailed;
            Unibiller.onPurchaseCompleteEvent += this.onPurchased;
            Unibiller.onPurchaseDeferred += this.onDeferred;

            Unibiller.Initialise(null);
            // Read once after Initialise; onBillerReady reads the list again for itself.
            items = Unibiller.AllPurchasableItems;

        }

		public void InitPurchase(Purchase.Items item)
		{
			// Reads items[0], so items must be filled and non-empty before any call.
			Debug.Log ("items " + items[0].localizedTitle.ToString());
			for(int i =0;i<items.Length;i++)
			{
				// Matches by name, so Purchase.Items.COINS_5000 matches an item named COINS_5000.
				// There is no break, so every item with that name starts a purchase.
				if(items[i].name == item.ToString())
				{
					Unibiller.initiatePurchase(items[i], string.Empty);
				}
			}
		}


         
       
        public void RestoreTransaction()
        {
            Unibiller.restoreTransactions();
        }

        // Called when Unibill has finished initialising.
        private void onBillerReady(UnibillState state)
        {
            Debug.Log("onBillerReady:" + state);
            // Any state other than CRITICAL_ERROR counts as ready, and only items with
            // AvailableToPurchase are logged.
            if (state != UnibillState.CRITICAL_ERROR)
            {
                Debug.Log("Available items:");
                foreach (var item in Unibiller.AllPurchasableItems)
                {
                    if (item.AvailableToPurchase)
                    {
                        Debug.Log(string.Join(" - ",
                            new[]{
						item.localizedTitle,
						item.localizedDescription,
						item.isoCurrencySymbol,
						item.priceInLocalCurrency.ToString(),
						item.localizedPriceString
						}));
                    }
                }

            }
        }

        // Called when Unibill has restored any previously completed purchases.
        private void onTransactionsRestored(bool success)
        {
            Debug.Log("Transactions restored.");
        }

        // Called when a purchase completes.
        private void onPurchased(Unibill.PurchaseEvent e)
        {
            Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
            Debug.Log("Receipt: " + e.Receipt);
            Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
			
			// Enum.Parse throws ArgumentException for an item name that is not a Purchase.Items
			// member, before any coins are added.
			Purchase.Items item = (Purchase.Items)System.Enum.Parse(typeof(Purchase.Items),e.PurchasedItem.name);
			// Set for every purchased item whose name parses.
			GameManager.SharedInstance.store_popup_success=true;
			switch (item) 
			{
			case Purchase.Items.COINS_1000:
				// For example, 250 coins become 1250, which is saved under Initial_coin and read
				// back after the switch.
				GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+1000;
				PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
				FlurryIntegration.SharedInstance.LogEventsFlurry("" +FLURRY_EVENTS.COINS_PURCHASE_1000);
				break;
			case Purchase.Items.COINS_5000:
				GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+5000;
				PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
				FlurryIntegration.SharedInstance.LogEventsFlurry("" +FLURRY_EVENTS.COINS_PURCHASE_5000);	
				break;
			case Purchase.Items.COINS_10000:
				GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+10000;
				PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
				FlurryIntegration.SharedInstance.LogEventsFlurry("" +FLURRY_EVENTS.COINS_PURCHASE_10000);		
				break;
			}
			// Reloads the total from the saved value, so after each completed purchase Total_Coins
			// matches what PlayerPrefs holds.
			GameManager.SharedInstance.Total_Coins=PlayerPrefs.GetInt("Initial_coin");
        }

        // Called when a purchase is deferred (SKPaymentTransactionStateDeferred).
        // Note that onPurchaseComplete will still be called on success.
        private void onDeferred(PurchasableItem item)
        {
            Debug.Log("Purchase deferred blud: " + item.Id);
        }

        // Called when a purchase fails.
        private void onFailed(Unibill.PurchaseFailedEvent e)
        {
            // Only logs the item and the reason; coins and flags are not changed on failure.
            Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
            Debug.Log(e.Reason);
            
        }

        void Update()
        {
        }
    }
}
