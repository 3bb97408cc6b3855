/*
 * Handles the logout result. Both paths clear isUserAllowToLogOut and hide the IPL loader. Success
 * returns to the login menu. Error code "2601" does the same and also calls Tosavedata. Any other
 * error shows the no-network popup.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;
using UnityEngine;
using System.Collections;

public class UserLogOutResponse : App42CallBack
{
	private SaveData _savedata;
	public UserLogOutResponse (SaveData newSaveData)
	{
		_savedata = newSaveData;
	}
	
	void App42CallBack.OnSuccess(object response)
	{
		GameManager.isUserAllowToLogOut = false;
		IGameLoading._loadingmanager.SetLoaderForIPL (false);
		GameStates.SetCurrent_State_TO (GAME_STATE.MAINMENU_FBLOGIN);
	}
	

	void App42CallBack.OnException(Exception ex)
	{
		GameManager.isUserAllowToLogOut = false;
		Hashtable hash = MiniJSON.jsonDecode (ex.Message) as Hashtable;
		// A message that is not JSON gives a null code, which takes the no-network branch.
		string errorCode = hash == null ? null : hash["appErrorCode"] as string;
		if(errorCode == "2601")
		{
			IGameLoading._loadingmanager.SetLoaderForIPL (false);
			GameStates.SetCurrent_State_TO (GAME_STATE.MAINMENU_FBLOGIN);
			_savedata.Tosavedata();
		}else{
			GameManager.currentPopUp = POP_TYPE.NONETWORK;
			IGameLoading._loadingmanager.SetLoaderForIPL (false);
		}

	}

}
