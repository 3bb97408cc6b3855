/*
 * Requests leaderboard documents from App42 storage and turns each reply into PlayerDatabase
 * entries in the shared LeaderBoardManager.playerdatalist. The parameterized constructor sends the
 * query with a fresh parameterless instance as the callback. OnSuccess therefore runs on that
 * second object, and its results reach callers only through the static list, never through
 * playerDatabase. A profile picture download is started for each Facebook player as its document
 * is read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.csharp.ixnorix;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
namespace com.csharp.ixnorix
{
	public class CustomLeaderBoard : App42API, App42CallBack, ILeaderBoard 
	{
		public IList<PlayerDatabase> playerDatabase {get; set;}
		public CustomLeaderBoard ()  
		{
			this.playerDatabase = new List<PlayerDatabase> ();
		}// End of Constructor
		
		// Parameterized constructor
		public CustomLeaderBoard (ServiceAPI sp, string dbname, string collectionname)  
		{
			this.playerDatabase = new List<PlayerDatabase> ();
			StorageService storageService = sp.BuildStorageService ();
			Dictionary<string, string> otherMeta = new Dictionary<string, string>();
			otherMeta.Add("orderByDescending","sortRuns");
			storageService.SetOtherMetaHeaders(otherMeta);
			// Asks for 10 documents from offset 0, with the header above asking the service to
			// order them by sortRuns, descending.
			storageService.FindAllDocuments (dbname, collectionname, 10, 0, new CustomLeaderBoard());    
		}//End of Constructor
		
		

		
		public void OnSuccess(System.Object storeddata)  
		{
			try 
			{
				
				if (storeddata is Storage)  {
					// The shared list is replaced, not cleared, so each Storage reply starts a
					// fresh board; any other result type leaves the previous list in place.
					LeaderBoardManager.playerdatalist = new List<PlayerDatabase> ();
					Storage storage = (Storage)storeddata ;
					IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
					for (int i = 0; i < jsonDocList.Count; i++  ) {
						
						PlayerDatabase playerD = new PlayerDatabase ();
						Hashtable hashtable = MiniJSON.jsonDecode(jsonDocList[i].GetJsonDoc()) as Hashtable; 
						// A missing or non-string field becomes null through the as string
						// conversion.
						playerD.id =  hashtable["id"] as string;
						playerD.Usename =  hashtable["Usename"] as string;
						playerD.coins =  hashtable["coins"] as string;
						playerD.runs =  hashtable["runs"] as string;
						playerD.typeOfLogin =  hashtable["typeOfLogin"] as string;
						
						if(playerD.typeOfLogin == "facebookUser")
						{
							try{
								
								// Errors from the picture request are swallowed, so one failed
								// download does not stop the rest of the documents from being
								// added.
								PhotoPicker._photopicker.InvokePicDownload(PhotoPicker._photopicker.getFBProfilePicURL(playerD.id),playerD);
							}
							catch(System.Exception error)
							{}
						}
						
						if(LeaderBoardManager.playerdatalist != null) LeaderBoardManager.playerdatalist.Add(playerD) ;
					}
					
				}	
				
			}
			catch (App42Exception ex) 
			{
				
			}

		}


		
		public void OnException(Exception e)
		{
		}
	}
}
