/*
 * Handles App42 callbacks for an email login. On success it clears local save-popup and match
 * prefs unless "ServerLoginCredit" is "yes", stores the email as login id, and asks the user
 * service for full details through FetchUserInfo. FetchUserInfo then either pulls server data on
 * this device's first login or marks the login successful and saves player data. On failure it
 * clears the login flags and picks an error popup. State is shared through static fields on
 * GameManager, ConstantUserLogin and UserResponse, and through PlayerPrefs.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using System.Collections;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
	public class UserLoginResponse: App42CallBack
	{
		/// <summary>
		/// Last outcome text, either the user's ToString or the error text, returned by getResult.
		/// </summary>
		private string result=string.Empty;

		public UserLoginResponse ()
		{
		}

		public void OnSuccess(object user)
		{
			GameManager.SharedInstance.isLoginAsFacebookUser = false;
			
			// A missing key reads as an empty string, so the reset also runs when the key was
			// never set.
			if(PlayerPrefs.GetString("ServerLoginCredit")!="yes") //checkinng that user has changed his email id to login
			{
				
				PlayerPrefs.SetInt("QisShowGameSaveDataPopup",0);
				PlayerPrefs.SetInt("TisShowGameSaveDataPopup",0);
				PlayerPrefs.SetInt("HisShowGameSaveDataPopup",0);
				
				PlayerPrefs.SetInt("QFistSaveData",0);
				PlayerPrefs.SetInt("TFistSaveData",0);
				PlayerPrefs.SetInt("HFistSaveData",0);
				
				GameManager.SharedInstance.IngameFlag = false;
				
				GameManager.SharedInstance.ResetNormalMatchPrefs();
			
				PlayerPrefs.SetInt("WisShowGameSaveDataPopup",0);
				PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup",0);
				
			
				GameManager.SharedInstance.ResetWeeklyMatchPrefs(); //reset the weekly match save prefs and save data
				
			}
			
			ConstantUserLogin.Uniqueid =  ConstantUserLogin.emailId;
			PlayerPrefs.SetString("ServerLoginID", ConstantUserLogin.emailId);
			PlayerPrefs.DeleteKey("ServerLoginpassword");
			
			try{
				// The payload is either one User or a list of users; the list branch reads only
				// the first element, so it expects at least one.
				if(user is User)
				{
					result = user.ToString();
					
					// The login success flag is not set here; FetchUserInfo sets it once the user
					// details arrive.
					UserService userService = GameManager.sp.BuildUserService();
					//calling fetch user to get more detail of user
					userService.GetUser(ConstantUserLogin.emailId, new FetchUserInfo());
					
				
					ConstantUserLogin.Uniqueid =  ConstantUserLogin.emailId;
					
				}
				else
				{
					IList<User> userLst = (IList<User>)user;
					result = userLst[0].ToString();
					

				}
			}
			catch(App42Exception e)
			{
				GameManager.isTryToConnectServer = false;
				result = e.ToString();
				UserResponse.isSuccesfulLogin = false;
				
			}

		}

		public void OnException(Exception e)
		{
			// Set before the try so a generic login-error popup stays even if parsing the message
			// fails.
			GameManager.currentPopUp = POP_TYPE.ISSUEWITHLOGINWITHSERVER;
			try{
				GameManager.isTryToConnectServer=false;
				UserResponse.isSuccesfulLogin= false;
				result = "Error Occur" + e.Message;
				
				// Treats the exception message as JSON; a message that is not a JSON object leaves
				// the generic popup.
				Hashtable errorInUserLogIn = MiniJSON.jsonDecode(e.Message) as Hashtable;
				if(errorInUserLogIn == null)
				{
					return;
				}
				if(errorInUserLogIn.ContainsKey("appErrorCode") == true)
				{
					string errorCode  = errorInUserLogIn["appErrorCode"] as string;
					
					// For example, {"appErrorCode":"2002"} replaces the generic popup with the
					// authentication-failure one.
					if(errorCode == "2002")
					{
						GameManager.currentPopUp  = POP_TYPE.USERNOTAUTHENTIATION;
						//display this error to user user name or password is incorrect
						
					}
				}
				
			}
			catch(Exception e1) 
			{
				Debug.Log(e1);
			}
			
		}
		
		public string getResult()
		{
			return result;
		}
		
		/**
		 * This method is use to check that user is succesfully logged in or not
		 */
		public static bool issucceded ()
		{
			// Reads a shared static flag, so it reflects whichever callback set it last.
			return UserResponse.isSuccesfulLogin;
		}
}
}


public class FetchUserInfo : App42CallBack
{
	public static bool IsFetchCustomUserDetails = false;
	public void OnSuccess(object response)
	{
		User user = (User) response;
		
		// Details are applied only for a non-Facebook login whose user has a profile.
		if(GameManager.SharedInstance.isLoginAsFacebookUser == false && user.GetProfile() != null)
		{
			ConstantUserLogin.userName = user.GetProfile().GetFirstName();
		
		ConstantUserLogin.emailId =user.GetEmail();
		PlayerPrefs.SetString("ServerLoginID" , ConstantUserLogin.emailId);
		//set email id 
		ConstantUserLogin.Uniqueid = ConstantUserLogin.emailId;
		
		
		// First login on this device loads data from the server and marks the pref; this branch
		// leaves the success flag unchanged.
		if(PlayerPrefs.GetString("CheckFirstTimeForUser")!="yes")
		{
			GameManager.SharedInstance.GetDataFromServer();
			PlayerPrefs.SetString("CheckFirstTimeForUser",""+"yes");
			
			//getting the reward if available
			GameManager.SharedInstance.GetCurrentPlayerRewarddata();
		}
		else
		{
			AssemblyCSharp.UserResponse.isSuccesfulLogin = true;
			GameManager.SharedInstance.SavePlayerDataToServer();
		}
		}
		else
		{
			//no profile, or a social login took over: this login ends unsuccessful
			AssemblyCSharp.UserResponse.isSuccesfulLogin = false;
			GameManager.isTryToConnectServer = false;
		}
	}

	public void OnException(Exception e)
	{

	}
}
public class FetchFBUserInfo : App42CallBack
{
	
	
	public void OnSuccess(object response)
	{
		User user = (User) response;
		// Only the profile's first name is copied, and only when a profile exists.
		if(user.GetProfile() != null)
			FaceBookLoginmanager.FacebookUsername = user.GetProfile().GetFirstName();
		
	}

	public void OnException(Exception e)
	{

	}
}
