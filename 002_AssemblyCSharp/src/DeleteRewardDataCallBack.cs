/*
 * Calls SaveData.SaveDataToServer after a delete request succeeds. It does the same when the error
 * message is JSON with appErrorCode "2601". Any other error, including a message that is not JSON,
 * is ignored.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;
using System.Collections;

public class DeleteRewardDataCallBack : App42CallBack
{
    private SaveData _savedata;
    public DeleteRewardDataCallBack (SaveData newSaveData)
    {
		_savedata = newSaveData;
    }
    public void OnSuccess (object response){
		App42Response apiResponse = (App42Response)response;
		String responseAsString = apiResponse.ToString();
		_savedata.SaveDataToServer();
     }
    public void OnException (Exception e){
		Hashtable hash = MiniJSON.jsonDecode (e.Message) as Hashtable;
		if(hash == null ||!hash.ContainsKey("appErrorCode")){
			return;
		}
		string errorCode = hash["appErrorCode"] as string;
		if(errorCode == "2601")
		_savedata.SaveDataToServer();
    }
}
