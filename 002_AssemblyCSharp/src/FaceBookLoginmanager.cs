/*
 * Wraps the Facebook SDK for initializing, logging in and out, and reading the player's name and
 * email. Login ends in LoginCallback, which on success asks the Graph API for the player's profile
 * through GetUserName. GetCall then stores the name and email in statics and player prefs, and for
 * a manager built to post it posts a message through GameManager. The constructor chosen sets
 * whether a login posts and which message it uses. Only the IPullFacebookData constructor supplies
 * the source used to request the player's score.
 */
using UnityEngine;
using System.Collections;

public class FaceBookLoginmanager
{
	public static string FacebookUsername;
	public static string emailId;
	IPullFacebookData mypulldata;
    bool isMessagePost;
    string msgpost;

    /// <summary>
    /// Set to true by OnInitComplete once FB.Init finishes.
    /// </summary>
    bool isInit;
	public FaceBookLoginmanager()
	{
        isMessagePost = false;
        msgpost = string.Empty;
	}
    /// <summary>
    /// loginToPost sets whether a login is for posting a message; the message defaults to empty.
    /// </summary>
    public FaceBookLoginmanager(bool loginToPost)
    {
        isMessagePost = loginToPost;
        msgpost = string.Empty;
    }
    public FaceBookLoginmanager(bool loginToPost,string message)
    {
        isMessagePost = loginToPost;
        msgpost = message;
    }
	public FaceBookLoginmanager(IPullFacebookData newmypulldata)
	{
		mypulldata = newmypulldata;
        isMessagePost = false;
        msgpost = string.Empty;
	}

	void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	void OnInitComplete()
	{
		this.isInit = true;
	}
	
	void OnHideUnity(bool isGameShown)
	{

	}
	
	void CallFBLogin()
	{
		FB.Login("email,publish_actions", LoginCallback);
	}

	void CallFBLoginWithCustomPermission(string permission)
	{
        CallFBLogin();
	}
	
	void LoginCallback(FBResult result)
	{
		Debug.Log(">>>>>>>>the fb callback");
		// Each result first resets the shared score to "0" and the username to empty, so a failed
		// or cancelled login keeps no values from an earlier one.
		FacebookDataReciever.scoreFb="0";
		FacebookUsername = string.Empty;
		string LastResponse = string.Empty;


		// An SDK error and a cancelled login both clear GameManager.isTryToConnectServer, so
		// neither path goes on to fetch the profile.
		if (result.Error != null)
		{
			GameManager.isTryToConnectServer = false;
			LastResponse = "Error Response:\n" + result.Error;
		}
		else if (!FB.IsLoggedIn)
		{
			GameManager.isTryToConnectServer = false;
			LastResponse = "Login cancelled by Player";
		}
		else
		{
            if (isMessagePost)
            {
               GetUserName();
            }
            else
            {
				GetUserName();
           	 	// When ServerLoginCredit is "yes", the saved-game popup and first-save flags are
           	 	// zeroed and the normal and weekly match prefs are reset. Setting it to "no" just
           	 	// below makes this happen only once, until the pref is set to "yes" again.
           	 	if(PlayerPrefs.GetString("ServerLoginCredit")=="yes")
				{
                        PlayerPrefs.SetInt("WisShowGameSaveDataPopup", 0);
                        PlayerPrefs.SetInt("QisShowGameSaveDataPopup", 0);
                        PlayerPrefs.SetInt("TisShowGameSaveDataPopup", 0);
                        PlayerPrefs.SetInt("HisShowGameSaveDataPopup", 0);

                        PlayerPrefs.SetInt("QFistSaveData", 0);
                        PlayerPrefs.SetInt("TFistSaveData", 0);
                        PlayerPrefs.SetInt("HFistSaveData", 0);
                        GameManager.SharedInstance.IngameFlag = false;
                        GameManager.SharedInstance.ResetNormalMatchPrefs();
                        GameManager.SharedInstance.ResetWeeklyMatchPrefs();

				}
                PlayerPrefs.SetString("CheckFirstTimeForUser", "no");
                PlayerPrefs.SetString("ServerLoginCredit", "no");
    
                try
                {
    
                    // The score request and the reward check run only for a Facebook-type login
                    // whose FB user id differs from PrevLoginFbID. If anything in this block
                    // throws, the catch still fetches the server data.
                    if (PlayerPrefs.GetInt("isLoginAsFacebookUser") == 1 && FB.UserId != PlayerPrefs.GetString("PrevLoginFbID"))
                    {
    
                        string groupPath = "me/scores";
                        mypulldata.Request(groupPath, FacebookDataReciever.TypeOFRequest.MYSCORE);
                        GameManager.SharedInstance.GetFbDataformServer();
                        GameManager.SharedInstance.GetCurrentPlayerRewarddata();// check wheather it is updated or not
                        
                        
                    }
                }
                catch (System.Exception q)
                {
    
                    GameManager.SharedInstance.GetFbDataformServer();
                    
                }
            }
			
		}
	}
	
	void CallFBLogout()
	{
		FB.Logout();
	}

	public void Login()
	{
		CallFBLogin();
	}
	public void Logout()
	{
		CallFBLogout();
	}
	public void Init()
	{
		CallFBInit();
	}

	public void GetUserName()
	{
		// The result of the "me" request arrives in GetCall.
		FB.API("me", Facebook.HttpMethod.GET, this.GetCall);
        Debug.Log("calling >>>>>>>fb");
	}

	public void GetCall(FBResult result)
	{
		if (result.Error != null)
		{

		}
		
		try
		{
            // If decoding the text or reading the name throws, the name becomes "guest". If only
            // reading the email throws, "noPermission" is stored as the email in statics and
            // prefs.
            IDictionary dicdata = MiniJSON.jsonDecode(result.Text) as Hashtable;
			FacebookUsername = (string)dicdata["name"];
			try
			{
				emailId = (string)dicdata["email"];
				PlayerPrefs.SetString("fbemailId", emailId);
			} catch(System.Exception e)
			{
				emailId = "noPermission";
				PlayerPrefs.SetString("fbemailId", emailId);
			}
		}
		catch (System.Exception e)
		{
			FacebookUsername = "guest";
		}
	
		if (FB.IsLoggedIn && isMessagePost)
		{
            
            // Only a login made to post posts. On a draw, only a non-empty stored message is
            // posted; otherwise the game's default post message is used.
            if (GameManager.SharedInstance.isMatchDraw)
            {
                if (msgpost != string.Empty)
                {
                    GameManager.SharedInstance.PostFbMessage(msgpost);
                    
                }
            }
            else
            {
                GameManager.SharedInstance.PostFbMessage(GameManager.SharedInstance.faceBookPostMsg);
            }
			
			
		}
	}
   

}
