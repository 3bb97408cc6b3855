/*
 * Handles the App42 callback for a user request. When the result is a single User, it wipes local
 * progress and popup flags in PlayerPrefs and GameManager, stores the login email as the unique
 * id, seeds 2000 starting coins and zero runs, then builds an UpdateUserProfile and saves player
 * data to the server. A list result only keeps its first entry's text. On failure it clears the
 * connecting flag and, for application error code 2001, queues the already-exists popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
namespace AssemblyCSharp
{
	public class UserResponse : App42CallBack
	{
		private string result = string.Empty;
		/// <summary>
		/// Static, so issucceded reports it without an instance; the App42Exception handler resets
		/// it to false.
		/// </summary>
		public static  bool isSuccesfulLogin = false;
		
		public void OnSuccess(object user)
		{
			PlayerPrefs.SetString("DataSendOnServerOnce", "no");
			PlayerPrefs.SetString("isPlayedCurrentT20", "no");
			try
			{
				if (user is User)
				{
					User userConnection = (User)user;
					result = userConnection.ToString();
				
					// The email from ConstantUserLogin becomes the unique id for this account.
					ConstantUserLogin.Uniqueid = ConstantUserLogin.emailId;
				
					
					GameManager.SharedInstance.isLoginAsFacebookUser = false;
				
					
					PlayerPrefs.SetInt ("QisShowGameSaveDataPopup", 0);
					PlayerPrefs.SetInt ("TisShowGameSaveDataPopup", 0);
					PlayerPrefs.SetInt ("HisShowGameSaveDataPopup", 0);
						
					
					PlayerPrefs.SetInt ("QFistSaveData", 0);
					PlayerPrefs.SetInt ("TFistSaveData", 0);
					PlayerPrefs.SetInt ("HFistSaveData", 0);
				
							
					GameManager.SharedInstance.Total_PowerUp = 0;
					PlayerPrefs.SetInt ("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
			
					
					PlayerPrefs.SetInt("WisShowGameSaveDataPopup", 0);
                    PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);

                   GameManager.SharedInstance.IngameFlag =false;
					
					GameManager.SharedInstance.ResetNormalMatchPrefs();
				
					
					GameManager.SharedInstance.ResetWeeklyMatchPrefs();
				
					PlayerPrefs.SetString("ServerLoginID", ConstantUserLogin.emailId);
					// The stored password is removed while the login id is kept.
					PlayerPrefs.DeleteKey("ServerLoginpassword");
		
					
					PlayerPrefs.SetInt ("Initial_coin", 2000);
					
					GameManager.SharedInstance.SetGameLevel ();
	
					
					PlayerPrefs.SetInt("Total_Runs", 0);
				
						
					// Initial_coin was just written as 2000, so Total_Coins reads back 2000 here.
					GameManager.SharedInstance.Total_Coins = PlayerPrefs.GetInt ("Initial_coin");
		
					GameManager.SharedInstance.Total_Runs = PlayerPrefs.GetInt ("Total_Runs");
				

					UpdateUserProfile data = new UpdateUserProfile (GameManager.sp, userConnection);
				GameManager.SharedInstance.SavePlayerDataToServer ();
				}
				else
				{
					// Any non-User result is treated as a list of users and only the first entry's
					// text is kept.
					IList<User> userConnection = (IList<User>)user;
					result = userConnection[0].ToString();
				}
			
			}
			catch (App42Exception ex)
			{
				result = ex.ToString();
				Debug.Log("App42Exception : " + ex);
				isSuccesfulLogin = false;
				GameManager.isTryToConnectServer = false;
			}
		}
		
		public void OnException(Exception e)
		{
			GameManager.isTryToConnectServer = false;
			result = "Error Occur" + e.Message;
			Debug.Log("Exception : " + e);
			
			
			  // The message is parsed as JSON; when it isn't JSON or lacks appErrorCode, the code
			  // stays empty and no popup is set.
			  var resultJson    = MiniJSON.jsonDecode (e.Message) as Hashtable;
			  string appErrorCode = string.Empty;
			
        	if (resultJson!=null && resultJson.ContainsKey ("appErrorCode")) {
				appErrorCode = resultJson["appErrorCode"] as string;
        	} 
			  if(appErrorCode ==  "2001")
			   {
				
				GameManager.currentPopUp = POP_TYPE.ALREADY_EXIST_USER;
				
				
			}
			 
		}

		public string getResult()
		{
			return result;
		}
		

		public static bool issucceded()
		{
		

			return isSuccesfulLogin;
		}
		
	}
}
