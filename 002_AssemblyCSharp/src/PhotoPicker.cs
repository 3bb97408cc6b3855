/*
 * Runs download and polling coroutines on the first instance, which Awake keeps in _photopicker.
 * Image loads use WWW and write the texture into what the caller passed (player, reward entry,
 * leaderboard entry or team flag) or into static fields, so results can only be read after the
 * coroutine has finished. Connectivity checks set GameManager.currentPopUp instead of returning a
 * value. ServerTimeUpdater replays a stored server-time response every 100 frames for as long as
 * IPL play lasts.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using AssemblyCSharp;

public class PhotoPicker :MonoBehaviour {

	
	public Texture2D mypic;
	/// <summary>
	/// Created only in the first instance's Awake, so LoadAvatar(url) needs that Awake to have run.
	/// </summary>
	public static  List<Texture2D> userListAvatars;
	public static Texture2D RewARDIMAGE;
	public static string responseofTimeApiStrip;
	public static bool IsTimerStart;

	public static PhotoPicker _photopicker = null;
	void Awake() {
		// Only the first instance starts the shared list; a second one leaves it as it is.
		// Destroy(this) removes only this component.
		if (_photopicker == null) {

			userListAvatars = new List<Texture2D>();
			_photopicker = this; 

		} 
		else {
			Destroy(this);
		}
		  

	}
  
    public void CheckForFB() {
        StartCoroutine(CheckForLoginConnection());
    }
    public void CheckForCustomLogin() {
     // Started by name so that StopCheckForCustomLogin can cancel it with the same string. The 20
     // is the wait in seconds before the login-issue popup appears.
     StartCoroutine("WaitFornetworkConnection", 20);
    }
    public void StopCheckForCustomLogin() {
        this.StopCoroutine("WaitFornetworkConnection");
    }
    IEnumerator CheckForLoginConnection() {
        // Only reachability is checked here. A failed request hides both loaders and shows the
        // Facebook connectivity popup; a successful one does nothing.
        WWW www = new WWW("https://www.facebook.com/");
        yield return www;
        if (www.error != null) {
            if (IGameLoading._loadingmanager != null) {
                IGameLoading._loadingmanager.SetLoader(false);
            }
            if (IGameLoading._loadingmanager != null) {
                IGameLoading._loadingmanager.SetLoaderForIPL(false);
            }
            GameManager.currentPopUp = POP_TYPE.ISSUEINFBCONNECTIVITY;
        }
    }
    IEnumerator WaitFornetworkConnection(float t) {
        // If already logged in, a stale login-issue popup is cleared and the coroutine stops.
        // Otherwise it waits t seconds and shows that popup only if login still hasn't succeeded.
        if (UserResponse.isSuccesfulLogin) {
            if (GameManager.currentPopUp == POP_TYPE.ISSUEWITHLOGINWITHSERVER) {
                GameManager.currentPopUp = POP_TYPE.NONE;
            
            }
            yield break;
        }
        if (!UserResponse.isSuccesfulLogin) {
                yield return new WaitForSeconds(t);
                if (!UserResponse.isSuccesfulLogin) {
                    GameManager.currentPopUp = POP_TYPE.ISSUEWITHLOGINWITHSERVER;
                }
        }
        else {
            if (GameManager.currentPopUp == POP_TYPE.ISSUEWITHLOGINWITHSERVER) {
                GameManager.currentPopUp = POP_TYPE.NONE;

            }
            yield break;
        
        }
    }
	IEnumerator WaitForTapToplay(float t){
		int i = 0;
		// Waits 100 frames, not t seconds. It then goes from the store back to the main menu, or
		// from any other state into the game.
		while(i <100){
			i++;
			yield return null;
		}
		if(GameStates.currentState == GAME_STATE.STORE){
			GameStates.SetCurrent_State_TO(GAME_STATE.MAIN_MENU);
		}else{
			GameStates.SetCurrent_State_TO(GAME_STATE.INGAME);
		}
	}
	public void InvokeTapToPlay(float t){
		StartCoroutine(WaitForTapToplay(t));
	}

    public void InvokePicDownload(string URL)
    {
        StartCoroutine(LoadAvatar(URL));
    }

	IEnumerator LoadAvatar(string url)
    {
		WWW www;
		www = new WWW(url);
		yield return www;
			userListAvatars.Add(www.texture);
        	mypic = www.texture;
    }
	public string  getFBProfilePicURL(string userID) {
		return @"https://graph.facebook.com/" + userID + @"/picture";
    }
	public void InvokePicDownload(string URL,PlayerDatabase player)
	{
		// Time.deltaTime is scaled by timeScale. At 0 it would stay zero, so the 4-second cap in
		// the player overload below could never elapse.
		Time.timeScale = 1;
		StartCoroutine (LoadAvatar (URL,player));
	}
	public void InvokePicDownload(string URL,RewardDatabase player)
	{
		StartCoroutine (LoadAvatar (URL,player));
	}
	IEnumerator LoadAvatar(string url,PlayerDatabase player)
	{
		int i=0;
		WWW www;
		while(true)
		{
			www = new WWW(url);
			yield return www;
			// Retries a failing request at most 4 more times. i goes from 0 to 4, so a fifth
			// failure breaks out with www still failed, and userPic is left untouched.
			if (www.error != null&&i<4) {
				i++;
				continue;
				

			} else
				break;

		}
		float elapsedTime = 0.0f;
		while (!www.isDone) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime>=4.0f){
				break;
			}
			yield return null;
		} 

		if (www.error == null&&player!=null) {
		
			player.userPic = www.texture;	
				
		}
	}
	IEnumerator LoadAvatar(string url,RewardDatabase player)
	{
		
		WWW www;
		www = new WWW(url);
		yield return www;
		if (www.error == null) {
			player.Pic=www.texture;
				
		}	
		float elapsedTime = 0.0f;
		while (!www.isDone) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime>=4.0f){
				break;
			}
			
			yield return null;
		} 

	}
	public void InvokeFlagDownload(TeamFlag player)
	{
		StartCoroutine (WaitForResponse(player));
	}
	public void InvokeIPLReward(string url)
	{
		StartCoroutine (WaitForResponse(url));
	}
	IEnumerator WaitForResponse(TeamFlag teamflag){
		IEnumerator routine = LoadTeamFlag(teamflag,0);
		// Steps the inner enumerator by hand and yields each value to Unity, so this coroutine
		// ends only when LoadTeamFlag's body does.
		while(routine.MoveNext()){
			yield return routine.Current;
		}

	}
	IEnumerator WaitForResponse(string url){
		IEnumerator routine = LoadIplReward(url);
		while(routine.MoveNext()){
			yield return routine.Current;
		}

	}
	IEnumerator LoadTeamFlag(TeamFlag teamflag,int i)
	{
		// i selects the URL. With 0 it loads the normal flag and, on success, starts a separate
		// coroutine with 1 for the active flag. If the normal load fails, the active flag is never
		// requested.
		string tempUrl=i==0? teamflag.urlNormal:teamflag.urlActive;
		WWW www;
		www = new WWW(tempUrl);
		yield return www;
		if (www.error == null) {
			switch (i) {
			case 0: 
				teamflag.normalTexture = www.texture;
				StartCoroutine(LoadTeamFlag(teamflag,1));
				break;
			case 1:
				teamflag.activeTexture=www.texture;
				break;
			}
			
				
			}		
		float elapsedTime = 0.0f;
		while (!www.isDone) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime>=4.0f){
				break;
			}
			yield return null;
		} 

	}
	IEnumerator LoadIplReward(string tempUrl)
	{
		
		WWW www;
		www = new WWW(tempUrl);
		yield return www;
		if (www.error == null) {
				RewARDIMAGE = www.texture;
		}		
		float elapsedTime = 0.0f;
		while (!www.isDone) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime>=4.0f){
				break;
			}
			yield return null;
		} 
	}

	public void DownloadimagesForIpl(string url, LeaderBoardData info)
	{
		StartCoroutine (WaitForResponse(url,info));
	}
	IEnumerator WaitForResponse(string url,LeaderBoardData info){
		IEnumerator routine = LoadIplPlayerImages(url,info);
		while(routine.MoveNext()){
			yield return routine.Current;
		}

	}
	IEnumerator LoadIplPlayerImages(string url, LeaderBoardData info)
	{
		
		WWW www;
		bool retry = true;
	
		// retry is set only when an error appears during the wait loop. Pic is then cleared and
		// the same URL is requested again, with no limit on attempts.
		while(retry){
			retry = false;
			www = new WWW(url);
			yield return www;
			if (www.error == null) {
				info.Pic=www.texture;
			}	
			float elapsedTime = 0.0f;
			while (!www.isDone) {
				elapsedTime+=Time.deltaTime;
				if(elapsedTime>=4.0f){
					break;
				}
				if(www.error!=null){
					info.Pic=null;
					retry = true;
					break;
				}
				yield return null;
			} 
		}
	}
	 IEnumerator ServerTimeUpdater(){
		int i = 0;
		while(true)
		{			
				IsTimerStart=true;
			// IsTimerStart stays true on each frame while isPlayingIPL holds. It is reset to false
			// when the loop ends.
			if(!GameManager.SharedInstance.isPlayingIPL)
			{
				IsTimerStart=false;
				break;	
			}
			i++;
			
			// Every 100 frames the saved response string is passed to CustomCodeResponse again as
			// if it had just been received. Resetting i to 0 starts the next count.
			if(i == 100)
			{
				CustomCodeResponse.GetInstance().OnSucess(responseofTimeApiStrip);
				i = 0;
			}
			yield return null;
		}
	
	}
	public void StartTimeUpdater() {
		StartCoroutine (ServerTimeUpdater());
	} 
}
