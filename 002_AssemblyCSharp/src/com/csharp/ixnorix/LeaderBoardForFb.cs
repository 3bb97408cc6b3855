/*
 * Loads Facebook leaderboard documents from App42 storage into the shared
 * LeaderBoardManager.playerdatalist. It then passes that list to
 * LeaderBoardManager.GetSortedLeaderBoard, which reorders the entries by runs and starts profile
 * picture downloads. As with the custom board, the query's callback is a new parameterless
 * instance. That constructor also resets the shared list before the request is sent.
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
	public class LeaderBoardForFb :App42API,App42CallBack,ILeaderBoard
	{
		public IList<PlayerDatabase> playerDatabase {get; set;}
		public LeaderBoardForFb()
		{
			this.playerDatabase = new List<PlayerDatabase>();
			LeaderBoardManager.playerdatalist = new List<PlayerDatabase>();
		}
		// Parameterized constructor
		public LeaderBoardForFb(ServiceAPI sp,string dbname ,string collectionname)  
		{
			this.playerDatabase = new List<PlayerDatabase>();

			StorageService storageService = sp.BuildStorageService();
			Dictionary<string, string> otherMeta = new Dictionary<string, string>();
			otherMeta.Add("orderByDescending","sortRuns");
			storageService.SetOtherMetaHeaders(otherMeta);
			// Requests 10 documents from offset 0, ordered by sortRuns descending through the
			// header set above.
			storageService.FindAllDocuments(dbname, collectionname, 10, 0, new LeaderBoardForFb());    
		}//End of Constructor

		public void OnSuccess(System.Object storeddata)  
		{
			try 
			{
				
				  if (storeddata is Storage)
	                {
						LeaderBoardManager.playerdatalist = new List<PlayerDatabase> ();
	                    Storage storage = (Storage)storeddata;
	                    IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
						for (int i = 0; i < jsonDocList.Count; i++  )
	                    {
							PlayerDatabase playerD = new PlayerDatabase ();
							// This is a direct cast, unlike the custom board, so a document that
							// does not decode to a Hashtable throws InvalidCastException.
							Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(jsonDocList[i].GetJsonDoc());
							playerD.id =  hashtable["id"] as string;
							playerD.Usename =  hashtable["Usename"] as string;
							playerD.coins =  hashtable["coins"] as string;
							playerD.runs =  hashtable["runs"] as string;
							playerD.typeOfLogin =  hashtable["typeOfLogin"] as string;	

							if(LeaderBoardManager.playerdatalist != null) LeaderBoardManager.playerdatalist.Add(playerD) ;
						}
						
						/*
						 * Just sorted list of player on the basis of high run.
						 * You can manage just as your requirement accordingly.
						 */ 

	                }

			 }
			 catch (App42Exception ex) 
			{

			}
			// This runs even when the reply was not Storage or an App42Exception was caught;
			// GetSortedLeaderBoard returns at once on an empty list. For example, three entries
			// with runs "40", "x" and "75" come back ordered 75, 40, x, with x counted as 0.
			LeaderBoardManager.GetSortedLeaderBoard();

		}
		public void OnException(Exception e)
		{
		}
	}
}
