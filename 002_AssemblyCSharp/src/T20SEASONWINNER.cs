/*
 * Loads a season leaderboard from App42 storage into the static
 * IPlLeadearBoardManager.T20SEASONWINNERRecord list. GetIPlLeaderBoard runs a paged query on the
 * database and collection given to the three-argument constructor and passes a new instance as the
 * callback. That instance's OnSuccess turns each returned JSON document into a LeaderBoardData
 * entry and starts picture downloads for Facebook players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class T20SEASONWINNER: App42API,App42CallBack,IPLLeaderBoard
{
	private  StorageService _storageService;
	private string _DbName;
	private string _CollectionName;

	public T20SEASONWINNER()
	{
	}
	public T20SEASONWINNER(ServiceAPI sp,string dbname,string collectionname)
	{
		IPlLeadearBoardManager.T20SEASONWINNERRecord = new List<LeaderBoardData>();
		StorageService storageService = sp.BuildStorageService();
		this._storageService = storageService;
		_DbName = dbname;
		_CollectionName = collectionname;
	}
	void App42CallBack.OnSuccess(object storeddata)
	{
		// Each success replaces the list. A key missing from a document leaves that field at its
		// LeaderBoardData default. For Facebook logins, the entry is passed to PhotoPicker
		// together with its profile picture URL.
		if (storeddata is Storage)
		{
			IPlLeadearBoardManager.T20SEASONWINNERRecord = new List<LeaderBoardData>();
			IList<Storage.JSONDocument> jsonDoc = ((Storage)storeddata).GetJsonDocList();
			for (int i = 0; i < jsonDoc.Count; i++)
			{
				LeaderBoardData _leadData = new LeaderBoardData();
				Hashtable data = MiniJSON.jsonDecode(jsonDoc[i].GetJsonDoc()) as Hashtable;
				if (data.ContainsKey("id"))
				{
					_leadData.id = data["id"] as string;
				}
				if (data.ContainsKey("name"))
				{
					_leadData.name = data["name"] as string;
				}
				if (data.ContainsKey("total"))
				{
					_leadData.runs = data.GetIntObject("total");
				}
				if (data.ContainsKey("matchPlayed"))
				{
					_leadData.matchNo = data.GetIntObject("matchPlayed");
				}
				
				string _type=string.Empty;
				if(data.ContainsKey("typeOfLogin"))
				{
					_type=data.GetObject("typeOfLogin") as string;
				}
				
				if(_type=="facebookUser")
				{
					PhotoPicker._photopicker.DownloadimagesForIpl(PhotoPicker._photopicker.getFBProfilePicURL(_leadData.id), _leadData);
				}
				
				IPlLeadearBoardManager.T20SEASONWINNERRecord.Add(_leadData);
			}
		}
		
	}
	void App42CallBack.OnException(System.Exception ex)
	{
		
	}

	void IPLLeaderBoard.GetIPlLeaderBoard ()
	{
		// Only players with a total above 5000 and at least 15 matches qualify: 5200 runs in 15
		// matches passes, but 5000 runs does not. Up to 10 come back, highest total first.
		Query query = QueryBuilder.Build("total", 5000, Operator.GREATER_THAN);	
		Query q3 = QueryBuilder.Build("matchPlayed", 15, Operator.GREATER_THAN_EQUALTO);	
		Query compoundQ = QueryBuilder.CompoundOperator(query, Operator.AND, q3);
		this._storageService.FindDocsWithQueryPagingOrderBy(_DbName,_CollectionName,compoundQ, 10, 0, "total", OrderByType.DESCENDING,new T20SEASONWINNER());
	}
	
}
