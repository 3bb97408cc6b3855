/*
 * Subscribes to the billing events while the component is enabled and reacts to each one. Each
 * handler logs the event, and most also record its text in a static string and set a store popup
 * flag on GameManager. A successful inventory query drives the buying flow: with no owned
 * purchases it buys the current product, otherwise it consumes that product first, and a
 * successful consume then starts the purchase. A successful purchase adds coins by product id,
 * writes the total to PlayerPrefs, logs an analytics event and saves the player data to the
 * server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Text of the most recent handled event. It stays "nil" until a handler that sets it runs, and
	/// billingSupportedEvent never sets it.
	/// </summary>
	public static string listenercalled = "nil";
	
	/// <summary>
	/// Each handler added here is removed again in OnDisable, so a disabled or destroyed listener
	/// stops receiving the static events.
	/// </summary>
	void OnEnable()
	{
		// Listen to all billing events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		listenercalled = "billingNotSupportedEvent: " + error;
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		listenercalled = string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count );
		// Example: with zero owned purchases the product is bought directly. With one or more, the
		// current product is consumed first, and consumePurchaseSucceededEvent buys it afterwards.
		if(purchases.Count==0){
			GoogleIAB.purchaseProduct(InAppIntegration.SharedInstance.currentProductID);
		}
		else{
			GoogleIAB.consumeProduct(InAppIntegration.SharedInstance.currentProductID);
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
		listenercalled = "queryInventoryFailedEvent: " + error;
		// A failed query ends the flow here, with no consume or purchase started.
		GameManager.SharedInstance.store_popup_Not_Succesfull=true;
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		listenercalled = "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature;
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		GameManager.SharedInstance.store_popup_success=true;
		listenercalled = "purchaseSucceededEvent: " + purchase;
		
		// Only the three listed product ids add coins. Any other id matches no case, but the total
		// is still reloaded and saved below.
		switch(InAppIntegration.SharedInstance.currentProductID)
		{
		case "com.syrenix.cricketunlimited.1000coins":
			InAppIntegration.SharedInstance.totalcoinsEarned=1000;
			// Example: a Total_Coins of 200 plus 1000 gives 1200, which is then stored under
			// "Initial_coin".
			GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+InAppIntegration.SharedInstance.totalcoinsEarned;
			PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
			FlurryIntegration.SharedInstance.LogEventsFlurry(""+FLURRY_EVENTS.COINS_PURCHASE_1000);
			break;
		case "com.syrenix.cricketunlimited.5000coins":			
			InAppIntegration.SharedInstance.totalcoinsEarned=5000;	
			GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+InAppIntegration.SharedInstance.totalcoinsEarned;
			PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
			FlurryIntegration.SharedInstance.LogEventsFlurry(""+FLURRY_EVENTS.COINS_PURCHASE_5000);
			break;
		case "com.syrenix.cricketunlimited.10000coins":
			InAppIntegration.SharedInstance.totalcoinsEarned=10000;	
			GameManager.SharedInstance.Total_Coins=GameManager.SharedInstance.Total_Coins+InAppIntegration.SharedInstance.totalcoinsEarned;
			PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);	
			FlurryIntegration.SharedInstance.LogEventsFlurry(""+FLURRY_EVENTS.COINS_PURCHASE_10000);			
			break;	
		}
		// For a matched product this reads back the value just stored. For an unmatched one it
		// replaces the in-memory total with whatever "Initial_coin" holds, or 0 if the key was
		// never set.
		GameManager.SharedInstance.Total_Coins=PlayerPrefs.GetInt("Initial_coin");
		GameManager.SharedInstance.SavePlayerDataToServer();
	}
	void purchaseFailedEvent( string error )
	{
		GameManager.SharedInstance.store_popup_Not_Succesfull=true;
		Debug.Log( "purchaseFailedEvent: " + error );
		listenercalled = "purchaseFailedEvent: " + error;
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		listenercalled = "consumePurchaseSucceededEvent: " + purchase;
		// Second half of the flow started in queryInventorySucceededEvent: once the earlier
		// purchase is consumed, the same product is bought again.
		GoogleIAB.purchaseProduct(InAppIntegration.SharedInstance.currentProductID);
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		// On a consume failure no purchase is started and no popup flag is set.
		listenercalled = "consumePurchaseFailedEvent: " + error;
	}
}
