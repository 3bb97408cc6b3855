/*
 * Looks up player, reward, weekly-tournament and IPL schedule documents in App42 storage and
 * copies what it finds into GameManager, PlayerPrefs and static fields for other code to read. A
 * DataFetcher holds a service, a database, a collection and an optional key/value pair. Its
 * methods build a StorageService and send an asynchronous query, discarding any exception thrown
 * while sending. Results come back through the nested App42CallBack classes: OnSuccess decodes
 * each JSON document with MiniJSON, and several OnException handlers act only on app error code
 * 2601 by seeding new-player values. Callbacks write shared static state, so a later response
 * overwrites what an earlier one left.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp.user;

/// <summary>
/// Each fetch method builds a fresh StorageService from sp and passes a callback object. The method
/// returns before the response arrives, so callers must read results from the static fields or
/// GameManager later, not right after the call.
/// </summary>
public class DataFetcher : App42API
{
    /// <summary>
    /// Service factory shared by every method here; each request builds its own StorageService from
    /// it, so meta headers set for one request go on that request's service object.
    /// </summary>
    ServiceAPI sp;
    string _database;
    string _collectionname;
	/// <summary>
	/// Name of the document field matched by the sign-up, reward, tournament-info and IPL user
	/// lookups; the player lookups use the fixed field "id" instead.
	/// </summary>
	string key;
    /// <summary>
    /// Value the lookups compare against, either in the "id" field or in the field named by key.
    /// </summary>
    string valueCorrespondtokey;
    
    /// <summary>
    /// Shared across all instances; FetchDataResponse's static constructor replaces it with a new
    /// PlayerDatabase the first time that class is used.
    /// </summary>
    public static PlayerDatabase myPlayerDatabase = new PlayerDatabase();
	public DataFetcher(ServiceAPI newsp, string newdatabase, string newCollectionname, string newkey, string newCorrespondvalues)
	{
        sp = newsp;
        _database = newdatabase;
        _collectionname = newCollectionname;
        key = newkey;
        valueCorrespondtokey = newCorrespondvalues;
	}
    /// <summary>
    /// Leaves key and valueCorrespondtokey null, so it suits only CheckFbData, FetchRewardData,
    /// FetchFiveThousandIPLScorer, FetchRewardWinnerData and FetchNoOfDocumentIn5000IplLeaderBoard,
    /// which read only the database and collection.
    /// </summary>
    public DataFetcher(ServiceAPI newsp, string newdatabase, string newCollectionname)
	{
        sp = newsp;
        _database = newdatabase;
        _collectionname = newCollectionname;
	}


    /// <summary>
    /// Matches on the current FB.UserId rather than on valueCorrespondtokey, so the stored fields
    /// other than the database and collection play no part here.
    /// </summary>
    public void CheckFbData()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, "id", FB.UserId, new FetchDataResponseOfFb());
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Loads a Facebook player's saved progress into GameManager and PlayerPrefs, or sets up
    /// new-player values when the service reports code 2601.
    /// </summary>
    private class FetchDataResponseOfFb : App42CallBack
    {
        public void OnSuccess(object response)
        {
            // The user lookup is sent before any document is read and runs on its own;
            // FetchFBUserInfo handles its result.
            UserService userService = GameManager.sp.BuildUserService();
            userService.GetUser(FB.UserId, new FetchFBUserInfo());

            // New-player defaults are written first, so any field the document lacks or fails to
            // parse keeps these values: 2000 coins, 0 runs, level 1, 0 power-ups. Total_level is
            // kept only in GameManager and not in PlayerPrefs.
            GameManager.SharedInstance.Total_Coins = 2000;
            PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
            GameManager.SharedInstance.Total_Runs = 0;
            PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
            GameManager.SharedInstance.Total_level = 1;
            GameManager.SharedInstance.Total_PowerUp = 0;
            GameManager.SharedInstance.Weekly_Total_PowerUp = 0;
            PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
            PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
            GameManager.SharedInstance.SetGameLevel();

                Storage storageObj = (Storage) response;
                IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
                // With several matching documents each one overwrites the values, so the last
                // document wins. With none, the defaults above stay and isSuccesfulLogin is left
                // unchanged.
                for (int i = 0; i < jsonDocList.Count; ++i)
                {
                    string jsonDoc = jsonDocList[i].GetJsonDoc();
                    object jsonDocD = MiniJSON.jsonDecode(jsonDoc);                    
                    PlayerDatabase rec = new PlayerDatabase();
                    if (jsonDocD is Hashtable)
                    {
                        Hashtable hashtable = jsonDocD as Hashtable;
                        rec.id = hashtable["id"] as string;
                        rec.coins = hashtable["coins"] as string;
                        rec.Usename = hashtable["Usename"] as string;
                        rec.runs = hashtable["runs"] as string;
                        // For example, {"coins":"350","runs":"1200"} gives Total_Coins 350 and
                        // Initial_coin 350, then Total_Runs 1200. A non-numeric coins value makes
                        // int.Parse throw out of OnSuccess at this point.
                        GameManager.SharedInstance.Total_Coins = int.Parse(rec.coins);
                        PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                        GameManager.SharedInstance.Total_Runs = int.Parse(rec.runs);
                        PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                        rec.typeOfLogin = hashtable["typeOfLogin"] as string;
                        // Only documents marked facebookUser start a profile-picture download, and
                        // only when a PhotoPicker instance exists; the record itself goes along
                        // with the URL.
                        if (rec.typeOfLogin == "facebookUser") {
                            if (PhotoPicker._photopicker != null)
                            {
                                PhotoPicker._photopicker.InvokePicDownload(PhotoPicker._photopicker.getFBProfilePicURL(rec.id), rec);
                            }
                        }
                        // Levels and both power-up counts are optional. Parsing stops at the first
                        // missing or non-numeric one, so earlier fields are applied and the rest
                        // keep the defaults set above.
                        try
                        {
                         
                            rec.levels = hashtable["levels"] as string;
                            rec.powerUps = hashtable["powerUps"] as string;
                            rec.weeklyPowerUps = hashtable["weeklyPowerUps"] as string;
                            
                            GameManager.SharedInstance.Total_level = int.Parse(rec.levels);
                            GameManager.SharedInstance.Total_PowerUp = int.Parse(rec.powerUps);
                            GameManager.SharedInstance.Weekly_Total_PowerUp = int.Parse(rec.weeklyPowerUps);

                            PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
                            PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
                            GameManager.SharedInstance.SetGameLevel();
                        }
                        catch (Exception e) {
                        }
                    }

                    // Coins and runs are applied a second time outside the Hashtable branch, then
                    // the player is marked logged in and no longer new to Facebook.
                    GameManager.SharedInstance.Total_Coins = int.Parse(rec.coins);
                    PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                    GameManager.SharedInstance.Total_Runs = int.Parse(rec.runs);
                    PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                    UserResponse.isSuccesfulLogin = true;
                     PlayerPrefs.SetString("NewFacebookUser", "no"); 
                    
                    

                }
            // Runs once after the loop, so the level is recomputed even when no document was
            // returned.
            GameManager.SharedInstance.SetGameLevel();
        }
        public void OnException(Exception e)
        {
                // The SDK reports service errors as a JSON message; anything but 2601, such as a
                // network failure or another app error code, is ignored and changes nothing.
                Hashtable notificationHasTable = MiniJSON.jsonDecode(e.Message) as Hashtable;
                if (notificationHasTable == null || notificationHasTable["appErrorCode"] as string != "2601") return;
                    string str = notificationHasTable["appErrorCode"] as string;
                    // Same new-player defaults as in OnSuccess, repeated here because OnSuccess
                    // never runs for a missing document.
                    GameManager.SharedInstance.Total_Coins = 2000;
                    PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                    GameManager.SharedInstance.Total_Runs = 0;
                    PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                    GameManager.SharedInstance.Total_level = 1;
                    GameManager.SharedInstance.Total_PowerUp = 0;
                    GameManager.SharedInstance.Weekly_Total_PowerUp = 0;
                    PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
                    PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
                    if (str == "2601")
                    {
                        GameManager.SharedInstance.Total_Runs = 0;
                        GameManager.SharedInstance.Total_level = 1;
                        GameManager.SharedInstance.Total_PowerUp = 0;
                        GameManager.SharedInstance.Weekly_Total_PowerUp = 0;
                        PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                        PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
                        PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
                        GameManager.SharedInstance.SetGameLevel();
                        // New players continue to the Facebook data step.
                        GameManager.SharedInstance.GetFBData(FacebookDataReciever.scoreFb);
                    }
        }
    }

    /// <summary>
    /// The argument becomes the callback's mode: "week" reads the weekly message fields, "SignUp"
    /// runs the sign-up check, and any other value loads player data as FetchData does.
    /// </summary>
    public void Fetch_WeeklyPopmessage(string UsanmeStr)
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, "id", valueCorrespondtokey, new FetchDataResponse(UsanmeStr));
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Plain player load. The callback gets no mode, so success copies coins, runs, levels and
    /// power-ups into GameManager.
    /// </summary>
    public void FetchData()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, "id", valueCorrespondtokey, new FetchDataResponse());
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Constructing FetchDataResponseOfIPL clears the shared matchDetails as the request is sent,
    /// so readers see an empty schedule until the response is parsed.
    /// </summary>
    public void FetchTimeTableData()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, "id", valueCorrespondtokey, new FetchDataResponseOfIPL());
        }
        catch (Exception e)
        {
        }
    }
    
    /// <summary>
    /// Parses the schedule document into the static Description fields and a date-keyed
    /// matchDetails table, setting GameManager.isLoadIPLDATA when done.
    /// </summary>
    public class FetchDataResponseOfIPL : App42CallBack
    {
        /// <summary>
        /// Overwritten by each document in the response, so they hold the last document's text, or
        /// null where that document lacks the key.
        /// </summary>
        public static string Description1;
        public static string Description2;
        public static string Description3;
        public static string Description4;
        
        /// <summary>
        /// One day's fixture. A day can hold one match or two groups joined by '#', with a start
        /// time for each group.
        /// </summary>
        public class MatchInfo
        {
            public MatchInfo()
            {
                this.teamsofMatch = string.Empty;
                this.timeofMatch = string.Empty;
                this.groupMatch = new List<string>();
                this.teamsOFGroup = new Dictionary<int, List<string>>();
                this.GroupAStartTime = string.Empty;
                this.GroupBStartTime = string.Empty;
            }
            public string teamsofMatch { get; set; }
            public string timeofMatch { get; set; }
            public List<string> groupMatch { get; set; }
            public string GroupAStartTime;
            public string GroupBStartTime;
            /// <summary>
            /// Group index to the two team names of that group, in the order they appear around
            /// "vs".
            /// </summary>
            public Dictionary<int, List<string>> teamsOFGroup { get; set; }
        }
        /// <summary>
        /// Static and shared, so every caller of matchDetails sees the table from the most recent
        /// request.
        /// </summary>
        private static Dictionary<string, MatchInfo> _matchDetails = new Dictionary<string, MatchInfo>();
        public static Dictionary<string, MatchInfo> matchDetails
        {
            get
            {
                return _matchDetails;
            }
        }
        /// <summary>
        /// Each new instance replaces the static table, which drops any schedule loaded earlier.
        /// </summary>
        public FetchDataResponseOfIPL()
        {
            _matchDetails = new Dictionary<string, MatchInfo>();
        }

        public void OnSuccess(object response)
        {
            // Any failure while parsing, such as a missing key or an entry without "vs", lands in
            // the catch below and still sets the load flag.
            try
            {
                Storage storageObj = (Storage) response;
                IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
                for (int i = 0; i < jsonDocList.Count; ++i)
                {
                    string jsonDoc = jsonDocList[i].GetJsonDoc();
                    Hashtable jsonDocHash = MiniJSON.jsonDecode(jsonDoc) as Hashtable;

                    Description1 = jsonDocHash.GetObject("Description1") as string;
                    Description2 = jsonDocHash.GetObject("Description2") as string;
                    Description3 = jsonDocHash.GetObject("Description3") as string;
                    Description4 = jsonDocHash.GetObject("Description4") as string;

                    // The "IPL" key decides the season flag: present means the schedule is live
                    // and isIPLOver is "no", absent sets it to "yes".
                    if (jsonDocHash.ContainsKey("IPL"))
                    {
                        PlayerPrefs.SetString("isIPLOver", "no");
                        
                        IList IPLMatches = jsonDocHash["IPL"] as IList;
                        int count = 0;
                        foreach (Hashtable IPLMatchInfo in IPLMatches)
                        {
                            MatchInfo MatchInfoObject = new MatchInfo();
                            MatchInfoObject.teamsofMatch = IPLMatchInfo["Match"] as string;
                            // "AvsB#CvsD" splits into the groups "AvsB" and "CvsD", giving
                            // teamsOFGroup {0: [A, B], 1: [C, D]}. Spaces around "vs" are kept in
                            // the names.
                            if (MatchInfoObject.teamsofMatch.Contains('#'))
                            {
                                count = 0;
                                string[] groupMatch = MatchInfoObject.teamsofMatch.Split('#');
                                foreach (string group in groupMatch)
                                {
                                    // Each group must contain "vs", or the [1] index throws. Parts
                                    // after a second "vs" are ignored.
                                    MatchInfoObject.teamsOFGroup.Add(count, new List<string>() { group.Split(new string[] { "vs" }, System.StringSplitOptions.None)[0], group.Split(new string[] { "vs" }, System.StringSplitOptions.None)[1] });
                                    MatchInfoObject.groupMatch.Add(group);
                                    count++;
                                }
                            }
                            else
                            {
                                // A single match always goes under group 0, since the MatchInfo is
                                // new and its dictionary is empty.
                                count = 0;
                                if (!MatchInfoObject.teamsOFGroup.ContainsKey(count))
                                {
                                    MatchInfoObject.teamsOFGroup.Add(count, new List<string>() { MatchInfoObject.teamsofMatch.Split(new string[] { "vs" }, System.StringSplitOptions.None)[0], MatchInfoObject.teamsofMatch.Split(new string[] { "vs" }, System.StringSplitOptions.None)[1] });

                                    MatchInfoObject.groupMatch.Add(MatchInfoObject.teamsofMatch);
                                }
                            }
                            MatchInfoObject.timeofMatch = IPLMatchInfo["Time"] as string;
                            // "16:00#20:00" gives GroupAStartTime "16:00" and GroupBStartTime
                            // "20:00". Parts after the second are dropped, and a time without '#'
                            // leaves GroupBStartTime empty.
                            if (MatchInfoObject.timeofMatch.Contains('#'))
                            {
                                string[] timeGroup = MatchInfoObject.timeofMatch.Split('#');
                                MatchInfoObject.GroupAStartTime = timeGroup[0];
                                MatchInfoObject.GroupBStartTime = timeGroup[1];
                            }
                            else
                            {
                                MatchInfoObject.GroupAStartTime = MatchInfoObject.timeofMatch;
                            }
                            string dateOfMatch = IPLMatchInfo["Date"] as string;
                            // If a date repeats, the first entry for it is kept and later ones are
                            // discarded.
                            if (!_matchDetails.ContainsKey(dateOfMatch))
                            {
                                _matchDetails.Add(dateOfMatch, MatchInfoObject);
                            }
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetString("isIPLOver", "yes");
                    }
                    // Set after each document, so an empty response leaves the flag as it was.
                    GameManager.isLoadIPLDATA = true;
                }
            }
            catch (Exception e)
            {
                GameManager.isLoadIPLDATA = true;
            }
        }
        public void OnException(Exception e)
        {
            // Every request failure hands control to GameManager.GetTimeTableOfIPL.
            GameManager.SharedInstance.GetTimeTableOfIPL();
        }
    }

    /// <summary>
    /// One callback type with three modes chosen at construction: sign-up name check, weekly
    /// message load, or player data load.
    /// </summary>
    public class FetchDataResponse : App42CallBack
    {
        public static string WeeklyPopMessage;
        public static string WeeklyStatusMessage;
        /// <summary>
        /// Set true only when a sign-up lookup finds no document (code 2601), and set false when it
        /// finds one.
        /// </summary>
        public static bool IsUserNameNotExists = false;
        string typeofData;
        bool isFetchWeeklyData =false;
        
        /// <summary>
        /// Runs once, before the first use of this class, and replaces the shared
        /// DataFetcher.myPlayerDatabase.
        /// </summary>
        static FetchDataResponse()
        {
            DataFetcher.myPlayerDatabase = new PlayerDatabase();
        }
        public FetchDataResponse()
        {
        }
        /// <summary>
        /// Only "week" turns on the weekly branch; "SignUp" is checked by value in OnSuccess and
        /// OnException.
        /// </summary>
        public FetchDataResponse(string newtypeofData)
        {
            typeofData = newtypeofData;
            if (typeofData == "week")
            {
                isFetchWeeklyData = true;
            }
        }
        public void OnSuccess(object response)
        {
            // In sign-up mode a successful lookup means a document with that value already exists,
            // so login is cancelled and the name-taken popup is shown.
            if (typeofData =="SignUp")
            {
                IsUserNameNotExists = false;
                UserResponse.isSuccesfulLogin = false;
                GameManager.currentPopUp = POP_TYPE.USERNAMEALREADYEXIST;
                return;
            }

            if (isFetchWeeklyData)
            {
                
                Storage storageObj = (Storage)response;
                IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();

                for (int i = 0; i < jsonDocList.Count; ++i)
                {

                    string jsonDoc = jsonDocList[i].GetJsonDoc();
                    object jsonDocD = MiniJSON.jsonDecode(jsonDoc);
                    if (jsonDocD is Hashtable)
                    {
                        Hashtable hashtable = jsonDocD as Hashtable;

                        // Each key is optional; a document without it leaves the earlier static
                        // message unchanged.
                        if (hashtable.ContainsKey("Description"))
                        {
                            WeeklyPopMessage = hashtable["Description"] as string;
                          
                        }
                        if (hashtable.ContainsKey("WeeklyStatusMessage"))
                        {
                            WeeklyStatusMessage = hashtable["WeeklyStatusMessage"] as string;
                        }
                    }

                }



            }
            else
            {
            // Player load. Unlike FetchDataResponseOfFb, no defaults are written before the
            // documents are read, so GameManager keeps its previous values for any field that
            // fails.
            Storage storageObj = (Storage) response;
            IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
            for (int i = 0; i < jsonDocList.Count; ++i)
            {
                
                string jsonDoc = jsonDocList[i].GetJsonDoc();
                object jsonDocD = MiniJSON.jsonDecode(jsonDoc);
                PlayerDatabase rec = new PlayerDatabase();
                    if (jsonDocD is Hashtable)
                    {
                        Hashtable hashtable = jsonDocD as Hashtable;
                        rec.id = hashtable["id"] as string;
                        rec.coins = hashtable["coins"] as string;
                        rec.Usename = hashtable["Usename"] as string;
                        rec.runs = hashtable["runs"] as string;
                        rec.typeOfLogin = hashtable["typeOfLogin"] as string;
                        if (rec.typeOfLogin == "facebookUser") {
                            if (PhotoPicker._photopicker != null)
                            {
                                PhotoPicker._photopicker.InvokePicDownload(PhotoPicker._photopicker.getFBProfilePicURL(rec.id), rec);
                            }
                        }
                        // Levels and power-ups are optional: a missing or non-numeric one leaves it
                        // and those after it unchanged; coins and runs are applied either way.
                        try
                        {

                            rec.levels = hashtable["levels"] as string;
                            rec.powerUps = hashtable["powerUps"] as string;
                             rec.weeklyPowerUps = hashtable["weeklyPowerUps"] as string;
                            
                            GameManager.SharedInstance.Total_level = int.Parse(rec.levels);
                            GameManager.SharedInstance.Total_PowerUp = int.Parse(rec.powerUps);
                            GameManager.SharedInstance.Weekly_Total_PowerUp = int.Parse(rec.weeklyPowerUps);

                            PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
                            PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
                        }
                        catch (Exception e) {
                        }
                        // Inside this try, ServerLoginCredit is set before anything is parsed, and
                        // coins are stored before runs. A bad runs value therefore keeps the new
                        // coins but skips SetGameLevel and the login flag.
                        try
                        {
                            PlayerPrefs.SetString("ServerLoginCredit", "yes");
                            GameManager.SharedInstance.Total_Coins = int.Parse(rec.coins);
                            PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                            GameManager.SharedInstance.Total_Runs = int.Parse(rec.runs);
                            PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                            GameManager.SharedInstance.SetGameLevel();
                            UserResponse.isSuccesfulLogin = true;
                        }
                        catch (Exception e) {
                        }
                    
                   
                }

            }

        }
        }
        public void OnException(Exception e)
            {
                Hashtable notificationHasTable = MiniJSON.jsonDecode(e.Message) as Hashtable;
                // Only errors whose message decodes to JSON with an appErrorCode are handled;
                // other failures change nothing.
                if (notificationHasTable == null || !notificationHasTable.ContainsKey("appErrorCode")) return;
                string str = notificationHasTable["appErrorCode"] as string;
                // A missing weekly message document leaves the player's values alone.
                if (str == "2601" && !isFetchWeeklyData)
                {
                    // A missing document in player or sign-up mode means a new player, so the same
                    // defaults as the Facebook path are stored.
                    GameManager.SharedInstance.Total_Coins = 2000;
                    PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                    GameManager.SharedInstance.Total_Runs = 0;
                    PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);
                    GameManager.SharedInstance.Total_level = 1;
                    GameManager.SharedInstance.Total_PowerUp = 0;
                    GameManager.SharedInstance.Weekly_Total_PowerUp = 0;
                    PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
                    PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);
                    // For sign-up, no match means the name is free, so the flag is raised and
                    // GameManager's sign-up step is called.
                    if (typeofData == "SignUp")
                    {
                        IsUserNameNotExists = true;
                        GameManager.SharedInstance.ServerSignUpmanager();
                    }
                }
            }
    }

    /// <summary>
    /// Looks up key = valueCorrespondtokey. Which mode the FetchDataResponse callback ends up in
    /// depends on whether a document is found.
    /// </summary>
    public void FetchDataForSignUpValidation()
	{
        try
        {
            StorageService storageService = sp.BuildStorageService();
			storageService.FindDocumentByKeyValue(_database, _collectionname, key, valueCorrespondtokey, new FetchDataResponse("SignUp"));
        }
        catch (Exception e)
        {
        }
	}

    /// <summary>
    /// Passes no callback, so nothing in this class receives the result of this lookup.
    /// </summary>
    public void isDataAvailable()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();

            storageService.FindDocumentByKeyValue(_database, _collectionname, "id", valueCorrespondtokey, null);
        }
        catch (Exception e)
        {
        }
    }


    /// <summary>
    /// Asks for at most 10 documents from offset 0, ordered by rewardRun from high to low, so the
    /// first page is the top 10.
    /// </summary>
    public void FetchRewardData()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();

            // The ordering travels as a meta header on this StorageService instance and applies to
            // the request sent from it.
            Dictionary<string, string> otherMetaHeaders = new Dictionary<string, string>();
            otherMetaHeaders.Add("orderByDescending", "rewardRun");
            storageService.SetOtherMetaHeaders(otherMetaHeaders);

            storageService.FindAllDocuments(_database, _collectionname, 10, 0, new FetchRewardDataResponse(true));
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// Same top-10 request as FetchRewardData, but ordered by the "total" field and handled by
    /// ResponseOfFiveThousandScorer.
    /// </summary>
    public void FetchFiveThousandIPLScorer()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();

            Dictionary<string, string> otherMetaHeaders = new Dictionary<string, string>();
            otherMetaHeaders.Add("orderByDescending", "total");
            storageService.SetOtherMetaHeaders(otherMetaHeaders);

            storageService.FindAllDocuments(_database, _collectionname, 10, 0, new ResponseOfFiveThousandScorer());
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// The flag picks the target list: true fills myRewardDataList (leaderboard), false fills
    /// PlayerAchievedReward (winners).
    /// </summary>
    public class  FetchRewardDataResponse : App42CallBack
    {
        public static List<RewardDatabase> myRewardDataList = new List<RewardDatabase>();
        public static List<RewardDatabase> PlayerAchievedReward = new List<RewardDatabase>();
        bool isRewardPlayerData;
        public FetchRewardDataResponse(bool newisRewardPlayerData)
        {
            isRewardPlayerData = newisRewardPlayerData;
        }
        public void OnSuccess(object response)
        {
            if (!(response is Storage))
            {
                return;
            }
            // Only the target list is replaced with a new one, so the other list keeps its earlier
            // contents.
            if (isRewardPlayerData)
            {
                myRewardDataList = new List<RewardDatabase>();
            }
            else {
                PlayerAchievedReward = new List<RewardDatabase>();
            }
            Storage storageObj = (Storage)response;
            IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
            for (int i = 0; i < jsonDocList.Count; ++i)
            {
                string jsonDoc = jsonDocList[i].GetJsonDoc();
                object jsonDocD = MiniJSON.jsonDecode(jsonDoc);
                               
                RewardDatabase rec = new RewardDatabase();
                if (jsonDocD is Hashtable)
                {
                    Hashtable hashtable = jsonDocD as Hashtable;
                    rec.id = hashtable["id"] as string;                        
                    rec.userName = hashtable["userName"] as string;
                    // A missing or non-numeric rewardRun leaves the record's value at its default
                    // instead of dropping the record.
                    try {
                        rec.rewardRun =int.Parse( hashtable["rewardRun"] as string);
                    }
                    catch (Exception e) { }
                    rec.typeOfLogin = hashtable["typeOfLogin"] as string;
                    if (isRewardPlayerData)
                    {
                        myRewardDataList.Add(rec);
                    }
                    else {
                        PlayerAchievedReward.Add(rec);
                    }
                    // Runs after every added document and always works on myRewardDataList, even
                    // when filling PlayerAchievedReward. Sorting and picture requests therefore
                    // repeat for items already in the list.
                    GetSortedReward();
                }
                
            }
        }
        public void OnException(Exception e)
        {
        }

        /// <summary>
        /// Replaces myRewardDataList with a copy sorted by rewardRun from high to low, then starts
        /// profile-picture downloads for each Facebook entry.
        /// </summary>
        private void GetSortedReward()
        {
            if (myRewardDataList == null || myRewardDataList.Count == 0)
            {
                return;
            }
            // OrderByDescending is stable, so rewardRun values 50, 120, 80 become 120, 80, 50, and
            // tied entries keep their server order.
            var temp = myRewardDataList.OrderByDescending(pair => pair.rewardRun);
            List<RewardDatabase> SortedList = new List<RewardDatabase>();

            foreach (RewardDatabase item in temp)
            {

                RewardDatabase newItemToAdd = new RewardDatabase();
                newItemToAdd.id = item.id;
                newItemToAdd.userName = item.userName;
                // Pic is copied only when set, so the new item otherwise keeps RewardDatabase's
                // default.
                if (item.Pic != null)
                {
                    newItemToAdd.Pic = item.Pic;
                }
                newItemToAdd.rewardRun = item.rewardRun;
                newItemToAdd.typeOfLogin = item.typeOfLogin;
                SortedList.Add(newItemToAdd);
            }

            myRewardDataList = SortedList;
            foreach (RewardDatabase item in myRewardDataList)
            {
                if (item.typeOfLogin == "facebookUser" && PhotoPicker._photopicker != null)
                {
                    PhotoPicker._photopicker.InvokePicDownload(PhotoPicker._photopicker.getFBProfilePicURL(item.id), item);
                }
            }
        }


    }

    /// <summary>
    /// Finds the current player's reward document by key = valueCorrespondtokey and stores their
    /// weekly run total.
    /// </summary>
    public void FetchCurrentUserRewardData() {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, key, valueCorrespondtokey, new FetchCurrentUserData());
        }
        catch (Exception e)
        {
        }
    }

    public class FetchCurrentUserData : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Storage storageObj = (Storage)response;
            IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
            for (int i = 0; i < jsonDocList.Count; ++i)
            {
                string jsonDoc = jsonDocList[i].GetJsonDoc();
                Hashtable jsonDocD = MiniJSON.jsonDecode(jsonDoc) as Hashtable ;
                RewardDatabase rec = new RewardDatabase();
                // Documents without rewardRun are skipped. With the key present, the server save
                // runs even if the value fails to parse, and the stored total then stays as it
                // was.
                if (jsonDocD.Contains("rewardRun"))
                {
                    int totalrewadrun = 0;
                    bool result = int.TryParse(jsonDocD["rewardRun"] as string, out totalrewadrun);
                    if (result)
                    {
                        rec.rewardRun = totalrewadrun ;
                        PlayerPrefs.SetInt("Weekly_Tournament_TotalRuns", totalrewadrun);
                    }
                    GameManager.SharedInstance.SaveRewardDataToServer();
                }
            }
        }
        public void OnException(Exception e)
        {
            Hashtable notificationHasTable = MiniJSON.jsonDecode(e.Message) as Hashtable;
            if (notificationHasTable == null || !notificationHasTable.ContainsKey("appErrorCode")) return;
            string str = notificationHasTable["appErrorCode"] as string;
            if (str == "2601")//new player, no data found with the key value passed as the id = fbid
            {
                // Starting a new player's weekly total at zero keeps an earlier player's value
                // from carrying over.
                PlayerPrefs.SetInt("Weekly_Tournament_TotalRuns", 0);
            }
        }
    }
	
    /// <summary>
    /// Reads weekly tournament settings: reward coins, whether the tournament is open, the status
    /// message, and the tournament number that triggers a reset.
    /// </summary>
    public class FetchRewardinfoResponse : App42CallBack
    {
        public void OnSuccess(object response)
        {
            if (!(response is Storage))
            {
                return;
            }
            
            Storage storageObj = (Storage)response;
            IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();

            for (int i = 0; i < jsonDocList.Count; ++i)
            {
                string jsonDoc = jsonDocList[i].GetJsonDoc();
                object jsonDocD = MiniJSON.jsonDecode(jsonDoc);
                if (jsonDocD is Hashtable)
                {
                    // Starts at 0 and TryParse sets 0 on failure, so a missing or bad RewardCoins
                    // stores 0 in ToEarnRewardMoney.
                    int RewardCoins = 0;
                    Hashtable hashtable = jsonDocD as Hashtable;
                    if (hashtable.ContainsKey("RewardCoins"))
                    {
                        string value = hashtable["RewardCoins"] as string;
                        Boolean result = Int32.TryParse(value, out RewardCoins);
                    }
                    if (hashtable.ContainsKey("Status"))
                    {
                        // The tournament is allowed only when Status is exactly "Active" and the
                        // player is not logged in as a guest (isLoginAsGuest not 1).
                        GameManager.SharedInstance.isAllowWeeklyTornament = hashtable["Status"] as string == "Active" &&  PlayerPrefs.GetInt("isLoginAsGuest") != 1 ? true:false;
                    }
                    if (hashtable.ContainsKey("WeeklyStatusMessage"))
                    {
                        // A null message is skipped, so the previous WeeklyStatusMessage stays.
                        if( hashtable["WeeklyStatusMessage"] != null)
                            DataFetcher.FetchDataResponse.WeeklyStatusMessage = hashtable["WeeklyStatusMessage"] as string;
                    }

                    PlayerPrefs.SetInt("ToEarnRewardMoney", RewardCoins);
                    if (hashtable.ContainsKey("WeeklyTournamentNo"))
                    {
                        string str = hashtable["WeeklyTournamentNo"] as string;
                        // A tournament number different from the stored one starts a new week:
                        // popups and set flags are cleared, the weekly power-up total is set to
                        // 30, and the saved weekly match is wiped. The new number is then saved,
                        // so the reset happens once per number.
                        if (str != PlayerPrefs.GetString("WeeklyTournamentNo"))
                        {
                            PlayerPrefs.SetInt("WisShowGameSaveDataPopup", 0);
                            PlayerPrefs.SetInt("WisPlayingWeekly_TournamentSET", 0);
                            PlayerPrefs.SetInt("WTotal_PowerUp", 30);
                            GameManager.SharedInstance.IngameFlag = false;
                            WeeklyReset();
                        }
                        PlayerPrefs.SetString("WeeklyTournamentNo", str);
                    }
                    
                }


            }
        }
        /// <summary>
        /// Clears the saved match state under a mode prefix; "W", the weekly tournament, by default.
        /// </summary>
        public void WeeklyReset(string TourneyVariableSaveIndicator = "W") {
            // Each key is the prefix plus a fixed name, so "W" resets "WCurrentMatchRuns",
            // "WTargetRuns" and so on; another prefix clears that mode's copies.
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "CurrentMatchRuns", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "CurrentMatchRunsSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "TargetRuns", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "TargetRunsSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "WicketCount", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "WicketCountSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "TotalWicketCountSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "TotalGameExtras", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "NoOfOversDone", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "goodBallCnt", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "NoOfBallsThrown", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "inningChange", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "OverExtras", 0);
            PlayerPrefs.SetFloat(TourneyVariableSaveIndicator + "RunRate", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "runsRequireToWin", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "ballsRemaining", 0);
            // Deletes one saved ball entry per stored count, for example count 3 removes suffixes
            // 0, 1 and 2. The count is then zeroed, so a second call deletes nothing.
            for (int i = 0; i < PlayerPrefs.GetInt(TourneyVariableSaveIndicator + "BallsTypeList.Count"); i++)
            {
                
                PlayerPrefs.DeleteKey(TourneyVariableSaveIndicator + "BallsTypeList.ToString()" + i);
            }
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "BallsTypeList.Count", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "TotalGameExtrasSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "NoOfOversDoneSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "goodBallCntSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "NoOfBallsThrownSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "InningChange", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "OverExtrasSET", 0);
            PlayerPrefs.SetFloat(TourneyVariableSaveIndicator + "RunRateSET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "runsRequireToWin", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "isBattingOnlySET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "isBowlingOnlySET", 0);
            PlayerPrefs.SetInt(TourneyVariableSaveIndicator + "isBattingBowlingSET", 0);
            

        }
        public void OnException(Exception e)
        {
            
        }
    }

    /// <summary>
    /// Unlike the other methods, this one uses the blocking overload without a callback and has no
    /// try. The caller waits for the count, and any service exception reaches the caller.
    /// </summary>
    public int FetchNoOfDocumentIn5000IplLeaderBoard()
    {
        StorageService storageService = sp.BuildStorageService();
        App42Response response = storageService.FindAllDocumentsCount(_database, _collectionname);
        return response.GetTotalRecords();
    }
    
    /// <summary>
    /// Builds an equality query of key = valueCorrespondtokey and gives the callback this fetcher.
    /// SDK debug logging is switched on both before the request and in the catch.
    /// </summary>
    public void FetchUserIPLData()
    {
        try
        {
            App42Log.SetDebug(true);
            StorageService storageService = sp.BuildStorageService();            
            Query queryBuilder = QueryBuilder.Build(key, valueCorrespondtokey, Operator.EQUALS);
            storageService.FindDocumentsByQuery(_database, _collectionname, queryBuilder, new UserIplResponse(this));
        }
        catch (Exception e)
        {
            App42Log.SetDebug(true);
        }
    }

    /// <summary>
    /// Single key/value lookup whose result goes to UserIplTotalRunsScored.
    /// </summary>
    public void FetchTotalRunsByUserIPl()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, key, valueCorrespondtokey, new UserIplTotalRunsScored());
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Repeats the user lookup with the caller's existing UserIplResponse, so that object's state
    /// carries over. It uses a key/value lookup rather than the query in FetchUserIPLData.
    /// </summary>
    public void ReFetchUserIPLData(UserIplResponse userIplResponse)
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, key, valueCorrespondtokey, userIplResponse);
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Looks up the tournament settings document by key = valueCorrespondtokey;
    /// FetchRewardinfoResponse applies them.
    /// </summary>
    public void FetchRewardinfo()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            storageService.FindDocumentByKeyValue(_database, _collectionname, key, valueCorrespondtokey, new FetchRewardinfoResponse());
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// Same rewardRun ordering as FetchRewardData but with no page size, so every document is
    /// returned and copied into PlayerAchievedReward.
    /// </summary>
    public void FetchRewardWinnerData()
    {
        try
        {
            StorageService storageService = sp.BuildStorageService();
            Dictionary<string, string> otherMetaHeaders = new Dictionary<string, string>();
            otherMetaHeaders.Add("orderByDescending", "rewardRun");
            storageService.SetOtherMetaHeaders(otherMetaHeaders);
            storageService.FindAllDocuments(_database, _collectionname, new FetchRewardDataResponse(false));
        }
        catch (Exception e)
        {

        }
    }
    
}
