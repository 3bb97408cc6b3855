/*
 * Wraps App42 storage calls on one database and collection, with one JSON payload. The user's
 * document is keyed by FB.UserId when logged in through Facebook and FB.IsLoggedIn holds, and by
 * ConstantUserLogin.Uniqueid otherwise. Tosavedata starts the main chain: it finds the document by
 * id, then FetchResponse either updates it or, on error 2601, deletes by id so that
 * DeletePlayerDataCallBack can insert the payload. UnityCallBackForSavingData then clears
 * GameManager.issavedata. Each call returns at once, with results arriving in the callbacks, and
 * exceptions thrown while starting a call are caught and dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp;
using System;

public class SaveData:App42API
{
	ServiceAPI sp;
	string  _database;
	string _collectionname;
	string _jsonstring;
	public SaveData(ServiceAPI newsp,string json,string databasename,string collectionname)
	{
		sp = newsp;
		_jsonstring=json;
		_collectionname=collectionname;
		_database=databasename;
	}
	/// <summary>
	/// Leaves _jsonstring null; the insert and update methods send _jsonstring exactly as it is.
	/// </summary>
	public SaveData(ServiceAPI newsp,string databasename,string collectionname)
	{
		sp = newsp;
		_collectionname=collectionname;
		_database=databasename;
	}
	/// <summary>
	/// Inserts a new document and leaves any existing one alone. In the main chain it runs only
	/// from the delete callback, so the user's earlier document has been removed first.
	/// </summary>
	public void SaveDataToServer()
	{
		try{
			StorageService storageService = sp.BuildStorageService();
			storageService.InsertJSONDocument(_database, _collectionname,_jsonstring,new UnityCallBackForSavingData());
		}
		catch(System.Exception)
		{
		}
		
	}

	public void DeleteCollection()
	{
		// BuildStorageService is outside the try here, so an exception from it reaches the caller.
		StorageService storageService = sp.BuildStorageService();
		try
		{
			storageService.DeleteAllDocuments(_database, _collectionname, new UnityCallBackForDeletion() );
		}
		catch(System.Exception)
		{
		}
	}

	//**** PPop function for updating data
	//1) Database name
	//2) Collection Name
	//3) id
	//4) id value
	//5) json string of all data that needs to be updated
	public void UpdateDataBase()
	{
		// Replaces the document whose id field matches the current user with _jsonstring.
		// UnityCallBackForUpdatingData reads the result and drops it.
		StorageService storageService = sp.BuildStorageService();
		string tempid=string.Empty;
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =  FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
		try
		{
			storageService.UpdateDocumentByKeyValue(_database, _collectionname, "id", tempid, _jsonstring,new UnityCallBackForUpdatingData());
		}
		catch(System.Exception)
		{
		}
	}
	public void  UpdateDataBaseForLogout()
	{
		StorageService storageService = sp.BuildStorageService();
		string tempid=string.Empty;
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =  FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
		try
		{	
			Debug.Log("$$$$$$$$$get response"+tempid);
			// Performs the same update as UpdateDataBase, but sends the outcome to
			// UserLogOutResponse, which is given this instance.
			storageService.UpdateDocumentByKeyValue(_database, _collectionname, "id", tempid, _jsonstring,new UserLogOutResponse(this));
		}
		catch(System.Exception)
		{
			Debug.Log("response");
		}
	}

		
	/// <summary>
	/// On success, updates the found document. On error 2601 (not found), deletes and then inserts
	/// through DeletePlayerDataCallBack. GameManager.issavedata lets only one such insert chain
	/// start until the insert callback, or a failed delete, clears it.
	/// </summary>
	private class FetchResponse : App42CallBack
	{
		SaveData _savedata;
		bool isRewardedPlayersdata;
		bool isSuccessful;
		public FetchResponse(SaveData  newsavedata)
		{
			isRewardedPlayersdata=false;
			_savedata=newsavedata;
		}
		public FetchResponse(SaveData  newsavedata,bool isReward)
		{
			isRewardedPlayersdata=true;
			_savedata=newsavedata;
		}
		public bool IsSucessFullyGotData(){
			return isSuccessful;
		}
		public void OnSuccess(object response)
		{
			if (IGameLoading._loadingmanager != null) {
				IGameLoading._loadingmanager.SetLoader (false);
			}
			// Reached when a document with the user's id exists; UpdateDataBase overwrites it with
			// this instance's JSON. The loop below reads each returned document without keeping
			// it.
			_savedata.UpdateDataBase();
			isSuccessful=true;
			Storage jsonStorage = (Storage)response;
			IList<Storage.JSONDocument> jsonList = jsonStorage.GetJsonDocList();
			
			for(int i=0;i<jsonList.Count;i++)
			{
				string jsonDoc = jsonList[i].GetJsonDoc();
			}
		}

	public  void OnException(Exception e)
		{
			isSuccessful=false;
			// The error message is parsed as JSON. If that fails or appErrorCode is missing,
			// nothing happens and issavedata keeps its value.
			Hashtable exceptioninfo = MiniJSON.jsonDecode(e.Message) as Hashtable;
			if(exceptioninfo==null||!exceptioninfo.ContainsKey("appErrorCode"))
			{
				return;
			}
       		string errorcode=exceptioninfo["appErrorCode"] as string;
			// Only a 2601 with no insert chain in progress starts one. Setting issavedata first
			// stops a second 2601 from deleting and inserting again, and any other code is
			// ignored.
			if(errorcode=="2601"&&GameManager.issavedata==false)//Document wasn't found on basis of mentioned Id
			{
				GameManager.issavedata=true;
				try{
					_savedata.DeletePlayerData();
				}
				catch(System.Exception)
				{
				}
			}
		}
	}

        public class UnityCallBackForSavingData : App42CallBack
        {
            public UnityCallBackForSavingData()
            {
            }
			public void OnSuccess(object response)
			{
				if (IGameLoading._loadingmanager != null) {
					IGameLoading._loadingmanager.SetLoader (false);
				}
				// Ends the chain begun in FetchResponse, so a later 2601 can start another insert.
				// firstTimeUser records that an insert succeeded.
				GameManager.issavedata = false;
				PlayerPrefs.SetString ("firstTimeUser", "yes");
				Storage jsonStorage = (Storage)response;
				IList<Storage.JSONDocument> jsonList = jsonStorage.GetJsonDocList ();
			}
            public  void OnException(Exception e)
            {
				// The flag is cleared on failure too, so a failed insert doesn't block later
				// attempts.
				GameManager.issavedata = false;
            }
        }
        public class UnityCallBackForUpdatingData : App42CallBack
        {
            public UnityCallBackForUpdatingData()
            {
            }
			public void OnSuccess(object response)
			{
				Storage jsonStorage = (Storage)response;
				IList<Storage.JSONDocument> jsonList = jsonStorage.GetJsonDocList();
			}
            public  void OnException(Exception e)
            {
            }
        }
        public class UnityCallBackForDeletion : App42CallBack
        {
            public UnityCallBackForDeletion()
            {
            }
			public void OnSuccess(object response)
			{
				App42Response deleteresponse= (App42Response)response;
				string jsonDoc = deleteresponse.ToString();
			}
			public  void OnException(Exception e)
			{
			}

        }
	
	/// <summary>
	/// Deletes by the caller's key and value. DeletePlayerDataCallBack then inserts _jsonstring,
	/// which in effect replaces the matching documents with the payload.
	/// </summary>
	public void DeleteRewardWinnerData(string id,string keyvalue)
	{
		StorageService storageService = sp.BuildStorageService();
		try
		{
			storageService.DeleteDocumentsByKeyValue(_database,_collectionname,id,keyvalue,new DeletePlayerDataCallBack(this));
		}
		catch(System.Exception)
		{
		}
	}
	/// <summary>
	/// Runs from FetchResponse on 2601 with issavedata already set. DeletePlayerDataCallBack
	/// continues to the insert.
	/// </summary>
	public void DeletePlayerData()
	{
		StorageService storageService = sp.BuildStorageService();
		string tempid=string.Empty;
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =	FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
     
		try
		{
			storageService.DeleteDocumentsByKeyValue(_database,_collectionname,"id",tempid,new DeletePlayerDataCallBack(this));
		}
		catch(System.Exception)
		{
		}
	}
	public void Tosavedata()
	{
		StorageService storageService = sp.BuildStorageService();
		string tempid="";
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =	FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
		try
		{
			// Only starts the lookup. The update or the delete-then-insert follows in
			// FetchResponse.
			storageService.FindDocumentByKeyValue(_database,_collectionname,"id",tempid,new FetchResponse(this));
		}
		catch(System.Exception e)
		{
			Debug.Log("tempid"+tempid);
			Debug.Log("Exception_collectionname"+_collectionname+e.Message+ tempid);
		}
	}
	public void ToIplUserRewardsavedata()
	{
		StorageService storageService = sp.BuildStorageService();
		string tempid="";
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =	FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
		
		try
		{
			// Updates directly, without the find step that Tosavedata uses. The outcome goes to
			// UserRewardData.
			storageService.UpdateDocumentByKeyValue(_database,_collectionname,"id",tempid,_jsonstring,new UserRewardData());
		}
		catch(System.Exception)
		{
		}
	}
	public void ToSaveRewardData()
	{
		StorageService storageService = sp.BuildStorageService();
		string tempid="";
		if(GameManager.SharedInstance.isLoginAsFacebookUser&&FB.IsLoggedIn)
			tempid =	FB.UserId;
		else
			tempid = ConstantUserLogin.Uniqueid;
		try
		{
			// Uses FetchResponse's reward constructor, but the success and error handling match
			// Tosavedata's, so this also leads to an update or the delete-then-insert chain.
			storageService.FindDocumentByKeyValue(_database,_collectionname,"id",tempid,new FetchResponse(this,true));
		}
		catch(System.Exception)
		{
		}
	}

}

/// <summary>
/// Inserts the stored JSON after a successful delete, or after error 2601 when nothing matched, so
/// either way the document ends up written fresh; any other failure clears GameManager.issavedata.
/// </summary>
public class DeletePlayerDataCallBack :App42CallBack
{
	SaveData _savedata;
	public DeletePlayerDataCallBack(SaveData newSaveData)
	{
		
		_savedata=newSaveData;
	}
	public  void OnSuccess(object response)
	{
		
		App42Response deleteresponse= (App42Response)response;
		string jsonDoc = deleteresponse.ToString();
		
		// Inserting only after the delete means the old document is gone before the new one is
		// written.
		_savedata.SaveDataToServer();
	}
	public  void OnException(Exception e)
	{

		Hashtable exceptioninfo = MiniJSON.jsonDecode(e.Message) as Hashtable;
		// A message that isn't JSON gives a null code, which lands in the else branch and ends the
		// chain by clearing issavedata.
		string errorcode=exceptioninfo==null ? null : exceptioninfo["appErrorCode"] as string;
		if(errorcode=="2601")//Document wasn't found on basis of mentioned Id
		{
			_savedata.SaveDataToServer();
		}
		else
		{
			GameManager.issavedata = false;
		}

	}
}
