/*
 * Keeps one persistent object that GPGSAdapter.Login calls after a successful sign-in; its
 * ShowLeaderBoard passes a fixed leaderboard id string on to GPGSAdapter.
 */
using UnityEngine;
using CyvoTro.GooglePlayGameServices;


public class GPGSMediator : MonoBehaviour {
	
	private static GPGSMediator sInstance;
	
	public static GPGSMediator Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = GameObject.FindObjectOfType<GPGSMediator>();
				if (sInstance != null) DontDestroyOnLoad(sInstance.gameObject);
			}
			return sInstance;
		}
	}
	
	void Awake(){
		if (sInstance == null) { sInstance = this; DontDestroyOnLoad(this); }
		else if (this != sInstance) { Destroy(gameObject); }
	}
	
	public void ShowLeaderBoard(){
		GPGSAdapter.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	}	
}
