/*
 * Requests free coins through methods on the current Android activity and credits them when
 * coinsResponseListener receives an amount. Start caches the activity with no editor check.
 * Credited coins are added to the GameManager total, stored in PlayerPrefs, saved to the server
 * and logged as an analytics event.
 */
using UnityEngine;


public class PokketDemo : MonoBehaviour {
	
	AndroidJavaClass jc;
	AndroidJavaObject jo;
	
	public bool showadsorNot;
	public 	int 	coinsEarned;
	float randomvalue;
	
	public bool showCoinsEarnedPopup;
	
	private static PokketDemo _instance = null;
	public static PokketDemo SharedInstance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(PokketDemo)) as PokketDemo;
			}
			return _instance;
		}
	}
	
	
	void Start () {
		
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		coinsEarned = 0;
	}
	
	void Update () {
	}
	public void coinsResponseListener(string coinsEarned1) {
		print("coins Earned devuser"+ coinsEarned1);
		// int.Parse throws on text that is not a whole number, before any coins are added or
		// saved.
		coinsEarned = int.Parse(coinsEarned1);
		GameManager.SharedInstance.Total_Coins = GameManager.SharedInstance.Total_Coins + coinsEarned;
		PlayerPrefs.SetInt("Initial_coin",GameManager.SharedInstance.Total_Coins);
		GameManager.SharedInstance.SavePlayerDataToServer();
		FlurryIntegration.SharedInstance.LogEventsFlurry(""+FLURRY_EVENTS.GETFREECOINS);
		showCoinsEarnedPopup = true;
		
		// A grand-offer claim also sets the "PokketCoinsEarned" flag to 1.
		if(GameManager.SharedInstance.isGrandOfferClicked == true)
		{
			PlayerPrefs.SetInt("PokketCoinsEarned",1);
		}
	}
	/// <summary>
	/// Coins are credited only when coinsResponseListener is called with the amount, not by this
	/// call.
	/// </summary>
	public void GetFreeCoinsFromPokket() {
		jo.Call("getfreecoinsFromPokkt");
	}
	
	public void GetFreeCoinsFromPokket_ForAdsFree()
	{
		jo.Call ("getfreecoinsFromPokktAssetvalue");
	}
}
