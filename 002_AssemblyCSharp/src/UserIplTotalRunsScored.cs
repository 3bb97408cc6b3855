/*
 * Turns App42 storage responses into game state for the IPL mode. The player's saved daily match
 * data and season run total go into the static UserIplResponse.playerDataForIpl, into GameManager
 * and into PlayerPrefs, and leaderboard queries fill static lists kept on IPlLeadearBoardManager.
 * Each class is an App42 callback, so its OnSuccess or OnException runs when a request made
 * elsewhere finishes. UserIplResponse writes the IPLCurrentMatchRunsSET and isPlayedCurrentT20
 * prefs, which UserIplTotalRunsScored then reads to take today's runs off the server total, so
 * that result depends on whether the daily data was stored first. IPlLeadearBoardManager picks a
 * leaderboard class by type; calling GetIPlLeaderBoard on the returned object sends the query, and
 * a fresh callback instance rebuilds the matching static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;
using System.Collections;

/// <summary>
/// Callback for the query that returns the user's season run total; it fills
/// playerDataForIpl.totalIplRun, ServerGetRuns and the UserPreviousIPlRuns pref.
/// </summary>
public class UserIplTotalRunsScored : App42CallBack
{

    /// <summary>
    /// Server total after today's unplayed match runs may have been taken off in OnSuccess; zero
    /// after error code 2601.
    /// </summary>
    public static int ServerGetRuns;

    public UserIplTotalRunsScored()
    {
    }


	/// <summary>
	/// Set true by a successful response or by error code 2601; any other error leaves it
	/// unchanged.
	/// </summary>
	public  static bool isUserTotalRunsAchieved = false;
	
    //If runs got success then below will get called.
	void App42CallBack.OnSuccess(object response)
	{
		// Completion is marked before parsing, so the flag is true even if the list is empty or no
		// document has a "total" key.
		isUserTotalRunsAchieved = true; Storage stroageResponse = (Storage)response;  IList<Storage.JSONDocument> jsonDocList = stroageResponse.GetJsonDocList();
		for (int j = 0; j < jsonDocList.Count; j++)
		{
			string documentString = jsonDocList[j].GetJsonDoc(); object json = MiniJSON.jsonDecode(documentString);
		
			if (json is Hashtable)
			{
				Hashtable jsonObject = json as Hashtable; 

				if(jsonObject.ContainsKey("total"))
				{ 
					// "total" must be stored as a string: a missing key, a boxed number or
					// non-numeric text makes the as-cast or TryParse fail and gives 0.
					int total = 0;  UserIplResponse.playerDataForIpl.totalIplRun = int.TryParse(jsonObject.GetObject("total") as string, out total) ? total : 0;
					
					ServerGetRuns = UserIplResponse.playerDataForIpl.totalIplRun;
					
					// The raw server total is stored first; the block below may lower it.
					PlayerPrefs.SetInt ("UserPreviousIPlRuns", UserIplResponse.playerDataForIpl.totalIplRun);
					
					// Once the day's time is over, the current T20 counts as played, which skips
					// the subtraction below.
					if (PlayerPrefs.GetInt ("isTodayTimeOver") == 1) { 
						PlayerPrefs.SetString ("isPlayedCurrentT20","yes"); }
					
					// When the current match is unplayed but has saved runs, those runs are taken
					// off both the stored and the static total, e.g. total "5200" with
					// IPLCurrentMatchRunsSET 300 gives UserPreviousIPlRuns 4900 and ServerGetRuns
					// 4900.
					if ( PlayerPrefs.GetString ("isPlayedCurrentT20") != "yes" && PlayerPrefs.GetInt ( "IPLCurrentMatchRunsSET") > 0) {
						
						PlayerPrefs.SetInt ("UserPreviousIPlRuns",PlayerPrefs.GetInt ("UserPreviousIPlRuns") - PlayerPrefs.GetInt ("IPLCurrentMatchRunsSET"));
						
						ServerGetRuns= ServerGetRuns - PlayerPrefs.GetInt ("IPLCurrentMatchRunsSET");
					}

					// With the current T20 played, handling stops at this document and any later
					// documents are not read.
					if (PlayerPrefs.GetString ("isPlayedCurrentT20") == "yes") { 
						return; } 

				}
			
			}
		}
	}

    //If runs got failed then below will get called.
	void App42CallBack.OnException(Exception ex)
	{
          // The error text is parsed as JSON; a message that is not a JSON object or has no
          // appErrorCode is ignored.
          Hashtable jsonObject = MiniJSON.jsonDecode(ex.Message) as Hashtable; if(jsonObject == null || !jsonObject.ContainsKey("appErrorCode")){ return; }
        
		  string _appErroCode =  jsonObject["appErrorCode"] as string;

		// Only code 2601 resets the totals to zero and the power-ups to 30; other codes change
		// nothing.
		if(_appErroCode == "2601")
		{
		    isUserTotalRunsAchieved = true;
		    PlayerPrefs.SetInt("IPL_TotalRuns",0);
            UserIplResponse.playerDataForIpl.totalIplRun = 0;
		    PlayerPrefs.SetInt ("UserPreviousIPlRuns",0);
            ServerGetRuns = 0;
			PlayerPrefs.SetInt ("IPLisShowGameSaveDataPopup", 0);
		    PlayerPrefs.SetInt ( "IPLTotal_PowerUp", 30);
			GameManager.SharedInstance.IPL_Total_PowerUp = 30;
		}
	} 
}


	/// <summary>
	/// Callback for the user's daily IPL document: copies its fields into playerDataForIpl,
	/// PlayerPrefs and GameManager, resets them on code 2601, and asks the DataFetcher again on
	/// other errors.
	/// </summary>
	public class UserIplResponse : App42CallBack  
	{
		/// <summary>
		/// Both counters are shared by all instances and only appear in log lines.
		/// </summary>
		public static int responsegetCount;
		public static int ExceptionCount;
               
		//To continue the fetching with IPL data that we store in server.
		public string isDataAvailableOnServer;

		/// <summary>
		/// Failures other than 2601 seen by this instance; it limits the refetches in OnException.
		/// </summary>
		public int nocheckTime;

        public DataFetcher _dataFetcher;
		
		/// <summary>
		/// Keeps the fetcher used for retries; isDataAvailableOnServer starts as "Unknown" and
		/// becomes "yes" on success or "no" on code 2601.
		/// </summary>
		public UserIplResponse(DataFetcher dataFetcher)
		{
			_dataFetcher = dataFetcher;
			
			isDataAvailableOnServer = "Unknown"; nocheckTime = 0;
		}
		

		/// <summary>
		/// Shared by every callback in this file; UserIplTotalRunsScored also writes its
		/// totalIplRun.
		/// </summary>
		public static PlayerDataIPL playerDataForIpl =	new PlayerDataIPL();
		
		/// <summary>
		/// Set true once a daily response or a 2601 error has been handled.
		/// </summary>
		public static bool isGetDailyIPLData = false; // For getting data from server.
		
		void App42CallBack.OnSuccess(object response)
		{   responsegetCount++; Debug.Log("fetching done1>>>>>" + responsegetCount);
			
			App42Log.SetDebug(true); //If Successfully stored then isDataAvailableOnServer will be "yes"
			isDataAvailableOnServer = "yes"; 

			 Storage stroageResponse = (Storage)response; 

			 IList<Storage.JSONDocument> jsonDocList = stroageResponse.GetJsonDocList();

				for (int j = 0; j < jsonDocList.Count; j++)
				{
				 
				   string documentString = jsonDocList[j].GetJsonDoc(); object json = MiniJSON.jsonDecode(documentString);
				   			
					if (json is Hashtable)
					{
						// Everything from here to the end of the document sits in one try, so an
						// exception from any field stops the remaining assignments and PlayerPrefs
						// writes for that document without notice.
						Hashtable jsonObject = json as Hashtable; try { isGetDailyIPLData = true; bool flag=false;
							
							playerDataForIpl.isPlayedCurrentT20 = bool.TryParse(jsonObject.GetObject("isPlayedCurrentT20") as string, out flag) ?true:false;
							
                            Debug.Log("$$$$$$$$$$$$$$the t20 logoy" + playerDataForIpl.isPlayedCurrentT20);
							
							int val = 0;

							// dailyRuns, like the boolean fields, is read as a string; any other
							// form becomes 0 or false.
							playerDataForIpl.dailyRuns = int.TryParse(jsonObject.GetObject("dailyRuns") as string, out val) ? val : 0;

							playerDataForIpl.registeredTeam = jsonObject.GetObject("registeredTeam") as string;
							
							playerDataForIpl.typeOfLogin = jsonObject.GetObject("typeOfLogin") as string;
							
							playerDataForIpl.previousDayRegisteredTeam = jsonObject.GetObject("previousDayRegisteredTeam") as string;


						    playerDataForIpl.isUserGetReward = bool.TryParse(jsonObject.GetObject("isUserGetReward") as string, out flag) ? flag : false;
							
						    playerDataForIpl.isPlayedCurrentT20 = bool.TryParse(jsonObject.GetObject("isPlayedCurrentT20") as string, out flag) ? flag : false;

						     playerDataForIpl.isUserRegistered = bool.TryParse(jsonObject.GetObject("isUserRegistered") as string, out flag) ? flag : false;
						     
							 playerDataForIpl.userName = jsonObject.GetObject("userName") as string;

						     playerDataForIpl.IPLWicketCount = jsonObject.GetIntObject("IPLWicketCount") ;

						     playerDataForIpl.SelectedGroup = jsonObject.GetIntObject("SelectedGroup");

						     playerDataForIpl.IPLWicketCount = jsonObject.GetIntObject("IPLWicketCountSET");

						     playerDataForIpl.IPLNoOfOversDone = jsonObject.GetIntObject("IPLNoOfOversDone");

						     playerDataForIpl.IPLgoodBallCnt = jsonObject.GetIntObject("IPLgoodBallCnt");

						     playerDataForIpl.IPLNoOfBallsThrown = jsonObject.GetIntObject("IPLNoOfBallsThrown");

						    // A match already played never shows the save-data popup.
						    if(playerDataForIpl.isPlayedCurrentT20 == true) {

							   playerDataForIpl.IPLisShowGameSaveDataPopup = 0;
						      
						  }
						   playerDataForIpl.IPLTotalGameExtrasSET = jsonObject.GetIntObject("IPLTotalGameExtrasSET");

						   playerDataForIpl.IPLNoOfOversDone = jsonObject.GetIntObject("IPLNoOfOversDoneSET");
						
					      //** Ball Achievement **//
						   playerDataForIpl.IPLBallsTypeListCount = jsonObject.GetIntObject("IPLBallsTypeListCount");
													    
						   // The ball type list is kept as the decoded ArrayList, null when the
						   // key is missing or not an array; only its separate count is saved to
						   // PlayerPrefs.
						   System.Collections.ArrayList IPLBallsTypeListArraylist = jsonObject["IPLBallsTypeList"] as System.Collections.ArrayList;

						   playerDataForIpl.isTodayMatchLogin = jsonObject.GetIntObject("isTodayMatchLogin");

						   playerDataForIpl.iplPowerUps = jsonObject.GetIntObject("iplPowerUps");

						  playerDataForIpl.IPLBallsTypeList = IPLBallsTypeListArraylist;
							
						   PlayerPrefs.SetInt("IPLBallsTypeList.Count", playerDataForIpl.IPLBallsTypeListCount);

						  // The group goes to GameManager first, and the pref below is written
						  // from GameManager's value.
						  GameManager.SelectedGroup = playerDataForIpl.SelectedGroup;

						   PlayerPrefs.SetInt("isTodayMatchLogin", playerDataForIpl.isTodayMatchLogin);

                            Debug.Log("is today match login" + playerDataForIpl.isTodayMatchLogin);

						   PlayerPrefs.SetInt("SelectedGroup", GameManager.SelectedGroup);

						   PlayerPrefs.SetInt("IPLTotalGameExtrasSET", playerDataForIpl.IPLTotalGameExtrasSET);

						   // Each counter is written under both its plain key and its SET key with
						   // the same value.
						   PlayerPrefs.SetInt("IPLWicketCount", playerDataForIpl.IPLWicketCount);

						   PlayerPrefs.SetInt("IPLWicketCountSET", playerDataForIpl.IPLWicketCount);

						   PlayerPrefs.SetInt("IPLNoOfOversDone", playerDataForIpl.IPLNoOfOversDone);

						   PlayerPrefs.SetInt("IPLNoOfOversDoneSET", playerDataForIpl.IPLNoOfOversDone);

						   PlayerPrefs.SetInt("IPLgoodBallCnt", playerDataForIpl.IPLgoodBallCnt);

						   PlayerPrefs.SetInt("IPLgoodBallCntSET", playerDataForIpl.IPLgoodBallCnt);
						  
						   PlayerPrefs.SetInt("IPLNoOfBallsThrown", playerDataForIpl.IPLNoOfBallsThrown);

						   PlayerPrefs.SetInt("IPLNoOfBallsThrownSET", playerDataForIpl.IPLNoOfBallsThrown);

						   PlayerPrefs.SetString("registeredTeam", playerDataForIpl.registeredTeam);

						   PlayerPrefs.SetString("previousDayRegisteredTeam", playerDataForIpl.previousDayRegisteredTeam);

                           // Today's runs are saved under IPLCurrentMatchRunsSET;
                           // UserIplTotalRunsScored subtracts this value from the season total
                           // while the current T20 is unplayed.
                           PlayerPrefs.SetInt("IPLCurrentMatchRunsSET", playerDataForIpl.dailyRuns);

						   PlayerPrefs.SetInt("IPLTotal_PowerUp" , playerDataForIpl.iplPowerUps);
						   // Booleans are stored as "yes" or "no" strings, the form the other
						   // readers in this file compare against.
						   PlayerPrefs.SetString("Registered", playerDataForIpl.isUserRegistered ? "yes" : "no");

						   PlayerPrefs.SetString("isUserGetReward", playerDataForIpl.isUserGetReward ? "yes" : "no");
						   
						   PlayerPrefs.SetString("isPlayedCurrentT20", playerDataForIpl.isPlayedCurrentT20 ? "yes" : "no");

						
						   // Called after the prefs above are written, so GameManager sees the new
						   // values.
						   GameManager.GetTotalRunsinIPLBYUSER();

						  

						   PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", playerDataForIpl.IPLisShowGameSaveDataPopup);
						
						   // Time over overrides the server flag: the popup is turned off and the
						   // T20 marked played, whatever the document said; both branches set
						   // isGetDailyIPLData.
						   if(PlayerPrefs.GetInt("isTodayTimeOver")==1)
						    {
							      PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);
						    
							      PlayerPrefs.SetString("isPlayedCurrentT20", "yes");

							      isGetDailyIPLData = true;
						  }

					     else { isGetDailyIPLData = true;}
						
						  // The popup stays off whenever the stored flag ends up "yes", including
						  // when the server sent true.
						  if (PlayerPrefs.GetString ("isPlayedCurrentT20") == "yes")
						  {
						
							PlayerPrefs.SetInt ("IPLisShowGameSaveDataPopup", 0);
						
						  }
				    	} 

						catch (Exception) {}
					}
				}
			
		}
	     
		void App42CallBack.OnException(Exception ex)
	     {
		     // Failures are counted across all instances, for logging only.
		     ExceptionCount++;  Debug.Log("Exception Occur Count" + ExceptionCount + "ex" + ex);

		     App42Log.SetDebug(true);
		
		     // Here only a non-object message returns early; when appErrorCode is absent the
		     // Hashtable indexer gives null, which takes the retry branch.
		     Hashtable jsonObject = MiniJSON.jsonDecode(ex.Message) as Hashtable; if(jsonObject == null){ return; }
		
		     string _appErroCode =  jsonObject["appErrorCode"] as string;
        
			// Code 2601 sets the daily state to defaults: no current runs, unregistered, unplayed,
			// no popup and 30 power-ups, then recomputes the totals.
			if(_appErroCode == "2601")
			{
				isDataAvailableOnServer = "no"; isGetDailyIPLData = true;

				PlayerPrefs.SetInt ("IPLCurrentMatchRunsSET", 0);
				
				PlayerPrefs.SetString("Registered", "no");
			    
			    PlayerPrefs.SetString("isPlayedCurrentT20", "no");
			    
			    PlayerPrefs.SetInt("isTodayMatchLogin", 0);
			
				PlayerPrefs.SetInt ("IPLisShowGameSaveDataPopup", 0);
				
				GameManager.SharedInstance.IPL_Total_PowerUp = 30;

				PlayerPrefs.SetInt ( "IPLTotal_PowerUp", 30);
				
				GameManager.GetTotalRunsinIPLBYUSER();
			}
			else { nocheckTime++;
				
				// Because nocheckTime is incremented before the test, this instance asks for the
				// data again after its first three such failures and stops after the fourth.
				if(nocheckTime <4 ){

				   
			    _dataFetcher.ReFetchUserIPLData(this);
				}
			}
	   }
   }



///// Five Thousand Scorer HighScore From server/////
	public class ResponseOfFiveThousandScorer : App42CallBack
	{
		/// <summary>
		/// Replaced by a new list on each successful response; a failure leaves the previous list
		/// in place.
		/// </summary>
		public static List<LeaderBoardData> RealfiveKScorer;

		public ResponseOfFiveThousandScorer()
		{
		}

		static ResponseOfFiveThousandScorer()
		{
			RealfiveKScorer = new List<LeaderBoardData>();
			RealfiveKScorer = new List<LeaderBoardData>();
		}

		void App42CallBack.OnSuccess(object response)
		{
			RealfiveKScorer = new List<LeaderBoardData>();
			Storage storageResponse = (Storage)response;
			IList<Storage.JSONDocument> jsonDocList = storageResponse.GetJsonDocList();
			for (int j = 0; j < jsonDocList.Count; j++)
			{
				LeaderBoardData _data = new LeaderBoardData();
				// Documents that do not decode to a JSON object are skipped; the rest become
				// entries with name and total, in the order the server returned.
				string documentString = jsonDocList[j].GetJsonDoc(); object json = MiniJSON.jsonDecode(documentString);
				if (json is Hashtable)
				{
					Hashtable jsonObject = json as Hashtable;
					_data.name = jsonObject.GetObject("name") as string;
					_data.runs=jsonObject.GetIntObject("total");
					RealfiveKScorer.Add(_data);
				}

			}
		}

		void App42CallBack.OnException(Exception ex)
		{

		}

	}


	public class IPlLeadearBoardManager  
	{
		/// <summary>
		/// Chooses both the leaderboard class and the collection in GetIPLeaderBoard.
		/// </summary>
		public enum IPLLeaderBoardType { DAILY, FIVETHOUSANDSCORER, HATTRICK, T20SEASONWINNER };
		
		/// <summary>
		/// Static lists the leaderboard callbacks fill; board constructors and successful responses
		/// replace them with new lists.
		/// </summary>
		public static List<LeaderBoardData> DailyLeaderRecord{get;set;}

		public static List<LeaderBoardData> FIVETHOUSANDSCORERLeaderRecord;
		
		public static List<LeaderBoardData> HATTRICKLeaderRecord;
		
		public static List<LeaderBoardData> T20SEASONWINNERRecord;

		
		
		
        static IPlLeadearBoardManager()
		{
			DailyLeaderRecord= new List<LeaderBoardData>();
			FIVETHOUSANDSCORERLeaderRecord = new List<LeaderBoardData>();
			HATTRICKLeaderRecord = new List<LeaderBoardData>();
			T20SEASONWINNERRecord = new List<LeaderBoardData>();
		}
		
		
		public static IPLLeaderBoard iplLeaderBoard;

		/// <summary>
		/// Builds a board but does not query: the caller must call GetIPlLeaderBoard on the result.
		/// The board is also kept in the static iplLeaderBoard, so a type the switch does not
		/// handle returns whichever board was built last, or null if none.
		/// </summary>
		public static IPLLeaderBoard GetIPLeaderBoard(IPLLeaderBoardType typeOfLeadearBoard)
		{
			
			// With the current T20 played, the totals are recomputed before any board is built.
			if (PlayerPrefs.GetString("isPlayedCurrentT20") == "yes") { GameManager.GetTotalRunsinIPLBYUSER(); }
			
			switch (typeOfLeadearBoard)
			{
			case IPLLeaderBoardType.DAILY:
				
				// The old list is emptied and the board constructor then replaces it, so the daily
				// list stays empty until the query answers.
				DailyLeaderRecord.Clear();
				
				// The daily collection name is the currentDateFromServer pref passed through
				// GameManager.ReplaceString plus "_IPLUSERDAILYDATA", so each server date reads
				// its own collection.
				iplLeaderBoard = new DailyIPLLeaderBoard(GameManager.sp, GameManager.DATABASE,
				                                         GameManager.ReplaceString(PlayerPrefs.GetString("currentDateFromServer")) + "_IPLUSERDAILYDATA");
				
				break;
				
				
			case IPLLeaderBoardType.FIVETHOUSANDSCORER:
				
				iplLeaderBoard = new FIVETHOUSANDSCORERLeaderBoard(GameManager.sp, GameManager.DATABASE,
				                                                   "IPLTOURNAMENTDATA");
				
				break;
				
			case IPLLeaderBoardType.HATTRICK:
				
				iplLeaderBoard = new HATTRICKLeaderBoard(GameManager.sp, GameManager.DATABASE,
				                                         "DailyIPLWinner");
				break;
				
			case IPLLeaderBoardType.T20SEASONWINNER:
				// FIVETHOUSANDSCORER and T20SEASONWINNER both read the IPLTOURNAMENTDATA
				// collection.
				iplLeaderBoard = new T20SEASONWINNER(GameManager.sp, GameManager.DATABASE,
				                                     "IPLTOURNAMENTDATA");
				break;
				
			}
			
			
			return iplLeaderBoard;
		}     
		
	}








    ////***** IPL Daily Leadarboard ***** ////



	public class DailyIPLLeaderBoard  : App42API, App42CallBack, IPLLeaderBoard
	{
		/// <summary>
		/// Set only by the three-argument constructor; the parameterless instance used as a
		/// callback leaves them null.
		/// </summary>
		StorageService _storageService;
		
		string _DbName;
		
		string _CollectionName;
		
		public DailyIPLLeaderBoard()
		{
		}
		
		/// <summary>
		/// Resets the shared daily list and asks the server to sort documents by dailyRuns, highest
		/// first.
		/// </summary>
		public DailyIPLLeaderBoard(ServiceAPI sp, string dbname, string collectionname)
		{
			IPlLeadearBoardManager.DailyLeaderRecord = new List<LeaderBoardData>();
			
			
			StorageService _storageService = sp.BuildStorageService() as StorageService;
			_storageService.SetOtherMetaHeaders(new Dictionary<string, string>() { { "orderByDescending", "dailyRuns" } });
			
			this._storageService = _storageService;
			this._DbName = dbname;
			this._CollectionName = collectionname;
		}
		
		void App42CallBack.OnSuccess(object storeddata)
		{
			try
			{
				if (storeddata is Storage)
				{
					IPlLeadearBoardManager.DailyLeaderRecord  = new List<LeaderBoardData>();
					
					Storage storageResponse = (Storage)storeddata;
					IList<Storage.JSONDocument> jsonDocList = storageResponse.GetJsonDocList();
					for (int j = 0; j < jsonDocList.Count; j++)
					{
						LeaderBoardData _data = new LeaderBoardData();
						
						Hashtable dataTable	= MiniJSON.jsonDecode(jsonDocList[j].GetJsonDoc()) as Hashtable;
						// A document that does not decode to a JSON object gives a null dataTable;
						// the exception goes to the catch below and ends the loop, keeping the
						// entries already added.
						if (dataTable.ContainsKey("id"))
						{
							_data.id = dataTable["id"] as string;
						}
						
						if(dataTable.ContainsKey("userName"))
						{
							_data.name = dataTable["userName"] as string;
						}
						
						if(dataTable.ContainsKey("dailyRuns"))
						{
							// dailyRuns must be a numeric string, since int.Parse throws otherwise
							// and ends the loop the same way.
							_data.runs =int.Parse(dataTable["dailyRuns"] as string);
							
						}
						
						if ( dataTable.ContainsKey("registeredTeam") )
						{
							
							_data.TeamSupport = dataTable.GetObject("registeredTeam") as string;
						}
						
						
						// Only entries whose typeOfLogin is "facebookUser" get a profile picture
						// request, built from their id and passed along with the entry.
						if ( dataTable.ContainsKey("typeOfLogin") && (string)dataTable["typeOfLogin"]=="facebookUser")
						{
							PhotoPicker._photopicker.DownloadimagesForIpl(PhotoPicker._photopicker.getFBProfilePicURL(_data.id),_data);
						}
						
						IPlLeadearBoardManager.DailyLeaderRecord.Add(_data);
					}
				}
			}
			catch (Exception)
			{
				
			}
		}
		
		/// <summary>
		/// Errors leave the list as the constructor left it, empty.
		/// </summary>
		void App42CallBack.OnException(Exception ex)
		{
		}
		
		void IPLLeaderBoard.GetIPlLeaderBoard()
		{
			try
			{
				
				
				// Asks for at most 10 documents from offset 0, which with the descending sort
				// header is the top ten; the callback is a new instance that needs no service
				// because results go into the static list.
				_storageService.FindAllDocuments(_DbName, _CollectionName,10, 0, new DailyIPLLeaderBoard());
			}
			catch (Exception)
			{
				
			}
			
		}
		
	}




//// IPL Five Thousand Scorer LeaderBoard////
	public class FIVETHOUSANDSCORERLeaderBoard : App42API, App42CallBack, IPLLeaderBoard  
	{
		StorageService _storageService;
		
		string _DbName;
		
		string _CollectionName;
		public FIVETHOUSANDSCORERLeaderBoard()
		{
			
		}
		
		public FIVETHOUSANDSCORERLeaderBoard(ServiceAPI sp, string dbname, string collectionname)
		{
			IPlLeadearBoardManager.FIVETHOUSANDSCORERLeaderRecord  = new List<LeaderBoardData>();
			
			StorageService _storageService = (StorageService)sp.BuildStorageService();
			// Sorted by season total, highest first, so the ten fetched below are the top scorers.
			_storageService.SetOtherMetaHeaders(new Dictionary<string, string>() { { "orderByDescending", "total"}});
			
			this._storageService = _storageService;
			this._DbName = dbname;
			this._CollectionName = collectionname;
		}
		
		void App42CallBack.OnSuccess(object storeddata)
		{
			try
			{
				if (storeddata is Storage)
				{
					
					// Each successful response starts a new list rather than adding to the old
					// one.
					IPlLeadearBoardManager.FIVETHOUSANDSCORERLeaderRecord = new List<LeaderBoardData>();
					
					Storage storageResponse = (Storage)storeddata;
					IList<Storage.JSONDocument> jsonDocList = storageResponse.GetJsonDocList();
					for (int j = 0; j < jsonDocList.Count; j++)
					{
						LeaderBoardData _data = new LeaderBoardData();
						Hashtable dataTable = MiniJSON.jsonDecode(jsonDocList[j].GetJsonDoc()) as Hashtable;
						
						
						if(dataTable.ContainsKey("id"))
						{
							_data.id = dataTable["id"] as string;
						}
						
						if (dataTable.ContainsKey("name")) 
						{
							_data.name = dataTable["name"] as string;
						}
						
						// A missing or non-numeric "total" gives 0 runs.
						_data.runs = dataTable.GetIntObject("total");
						
						
						// FB user image
						if (dataTable.ContainsKey("typeOfLogin") && (string)dataTable["typeOfLogin"] == "facebookUser")
						{
							
							
							PhotoPicker._photopicker.DownloadimagesForIpl(PhotoPicker._photopicker.getFBProfilePicURL(_data.id),_data);
						}
						IPlLeadearBoardManager.FIVETHOUSANDSCORERLeaderRecord.Add(_data);
					}
				}
				
			}
			catch (Exception)
			{
				
			}
		}
		
		void App42CallBack.OnException(Exception ex)
		{
		}
		
		void IPLLeaderBoard.GetIPlLeaderBoard()
		{
			try
			{
				
				
				// Same top-ten query as the daily board, with its own fresh callback instance.
				_storageService.FindAllDocuments(_DbName, _CollectionName, 10, 0, new FIVETHOUSANDSCORERLeaderBoard());
			}
			
			catch (Exception)
			{
				
			}
		}
		
	}


	//// IPL Hattrick LeaderBoard////
	public class HATTRICKLeaderBoard : App42API, App42CallBack, IPLLeaderBoard 
	{
		StorageService _storageService;
		
		string _DbName;
		
		string _CollectionName;
		public HATTRICKLeaderBoard()
		{
			
		}
		
		/// <summary>
		/// No sort header is set, since a single winner document is looked up by key.
		/// </summary>
		public  HATTRICKLeaderBoard(ServiceAPI sp, string dbname, string collectionname)
		{
			IPlLeadearBoardManager.HATTRICKLeaderRecord = new List<LeaderBoardData>();
			
			StorageService _storageService = sp.BuildStorageService() as StorageService;
			this._storageService = _storageService;
			this._DbName = dbname;
			this._CollectionName = collectionname;
		}
		
		/// <summary>
		/// Coins for supporters of the winning team, taken from the last document read and also
		/// saved to PlayerPrefs.
		/// </summary>
		public static int CoinBonus { get; set; }
		
		void App42CallBack.OnSuccess(object storeddata)
		{
			try
			{
				if (storeddata is Storage)
				{
					IPlLeadearBoardManager.HATTRICKLeaderRecord = new List<LeaderBoardData>();
					
					Storage storageResponse = (Storage)storeddata;
					IList<Storage.JSONDocument> jsonDocList = storageResponse.GetJsonDocList();
					
					// Each document overwrites the DailyWinnerDetails fields, so the last
					// document's values remain, while winners from every document are appended to
					// HATTRICKLeaderRecord.
					for (int j = 0; j < jsonDocList.Count; j++)
					{
						
						Hashtable dataTable = MiniJSON.jsonDecode(jsonDocList[j].GetJsonDoc()) as Hashtable;
						
						string  team_1 = string.Empty;
						
						string  team2 = string.Empty;
						
						string  realTeam_1 = " ";
						
						string  realTeam_2= string.Empty;
						
						
						team_1 =  dataTable.GetObject("Daily1") as string;
						
						realTeam_1 =  dataTable.GetObject("Team1") as string;
						
						team2 = dataTable.GetObject("Daily2") as string;
						
						realTeam_2 =  dataTable.GetObject("Team2") as string;
						
						
						
						CoinBonus =dataTable.GetIntObject("CoinToWinnerSupporter");
						
						
						PlayerPrefs.SetInt("CoinToWinnerSupporter", CoinBonus);
						
						DailyWinnerDetails.team_1 = team_1;
						
						DailyWinnerDetails.team2 = team2;
						
						DailyWinnerDetails.realTeam_1 = realTeam_1;
						
						DailyWinnerDetails.realTeam_2 = realTeam_2;
						
						if (dataTable.ContainsKey("HitOutWinner"))
						{
							
							
							DailyWinnerDetails.HitOutWinners =dataTable["HitOutWinner"] as System.Collections.ArrayList;
							
							
						}
						else { DailyWinnerDetails.HitOutWinners = new System.Collections.ArrayList(); }
						
						
						// A document without "HitOutWinner" has no winners.
						foreach (object item in DailyWinnerDetails.HitOutWinners)
						{
							LeaderBoardData _data = new LeaderBoardData();
							string winnerwithid = item as string;
							
							// Winner entries are "name#id": "abc#42" gives name abc, id 42 and a
							// picture request; "abc" gives a name only; any other part count adds
							// an entry with no name or id.
							string[] id=winnerwithid.Split('#');
							
							if(id.Length==2)
							{
								_data.name=id[0];
								
								_data.id=id[1];
								
								PhotoPicker._photopicker.DownloadimagesForIpl(PhotoPicker._photopicker.getFBProfilePicURL(_data.id),_data);
							}
							
							else if(id.Length==1)
							{
								_data.name=id[0];
							}
							
							IPlLeadearBoardManager.HATTRICKLeaderRecord.Add(_data);
							
							
						}
						if (dataTable.ContainsKey("Date"))
						{
							DailyWinnerDetails.date = dataTable["Date"] as string;
						}
						
						// Read after the winners, so an exception from an entry above leaves this
						// value from the previous document.
						DailyWinnerDetails.CoinsToDailyWinner = dataTable.GetIntObject("CoinsToDailyWinner");
						
						
					}
					
				}
			}
			catch (Exception)
			{
				
			}
		}
		
		void App42CallBack.OnException(Exception ex)
		{
			
			
		}
		
		void IPLLeaderBoard.GetIPlLeaderBoard()
		{
			// Looks up the document whose "id" is "DailyIplWinner"; an exception from this call is
			// not caught here, unlike the other boards.
			_storageService.FindDocumentByKeyValue(_DbName, _CollectionName, "id", "DailyIplWinner", new HATTRICKLeaderBoard());
		}
		
	}
