/*
 * Builds a player record from a successful social-service response and saves it. The constructor
 * keeps the service, database name and collection, and OnSuccess hands the record to SaveData as
 * JSON.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.social;
using LitJson;
using com.shephertz.app42.paas.sdk.csharp.storage;


public class MySocialCallback : App42CallBack {

	private com.shephertz.app42.paas.sdk.csharp.ServiceAPI sp;
	private string jsonstring;
	private string dbName;
	private string collectionContainingFbDetails;

	public MySocialCallback(com.shephertz.app42.paas.sdk.csharp.ServiceAPI newsp,string newjsonstring,string newdbName,string newcollectionContainingFbDetails)
	{
		this.sp = newsp;
		jsonstring = newjsonstring;
		dbName = newdbName;
		collectionContainingFbDetails = newcollectionContainingFbDetails;
	}

	/// <summary>
	/// Expects the response to be a Social object. The id comes from FB.UserId and the name from
	/// the response, while runs and coins are always the same fixed strings.
	/// </summary>
	public void OnSuccess(object responsefromfb) 
	{
		Social responseSocialObject = (Social)responsefromfb;
		PlayerDatabase playerData=new PlayerDatabase();
		playerData.id=FB.UserId;
		playerData.Usename=responseSocialObject.GetUserName();
		playerData.runs="20000";
		playerData.coins="1000012";
		string Jdata=JsonMapper.ToJson(playerData);
		SaveData saveData=new  SaveData (sp,Jdata,dbName,collectionContainingFbDetails);
		saveData.Tosavedata();
	}
	
	public void OnException(Exception ex) {
	}
}
