/*
 * Keeps the player's totals and match flags and turns them into server documents, handing them to
 * DataFetcher or SaveData with the shared ServiceAPI built in Awake. Player id, name and login
 * type come from Facebook when the game's Facebook flag and a live Facebook login agree, otherwise
 * from ConstantUserLogin. The daily tournament documents go to a collection named after the server
 * date stored in PlayerPrefs, so that date must be set before the daily calls. Awake must run
 * before any call that uses sp.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.shephertz.app42.paas.sdk.csharp;
using LitJson;

/// <summary>
/// Holds the session state and starts the server calls. Documents keep numbers and flags as strings,
/// as their readers parse them.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Database and collection names shared by the fetch and save calls; IPL_SCHEDULE_ID is the id
	/// of the single schedule document.
	/// </summary>
	public const string DATABASE = "CRICKET";
	public const string PLAYER_COLLECTION = "PLAYERDATA";
	public const string IPL_SCHEDULE_COLLECTION = "IPLTIMETABLE";
	public const string IPL_SCHEDULE_ID = "IplTimeTable";

	public enum TypeOfMapReduceRequest { TOTALDAILYRUNS, TOTALSUPPORTER }

	/// <summary>
	/// Awake assigns this; before then the getter searches the scene, and it stays null if there is
	/// no GameManager.
	/// </summary>
	private static GameManager _instance = null;
	public static GameManager SharedInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Static and replaced in every Awake, so all callers share the ServiceAPI of the GameManager
	/// that woke last; it is null before that.
	/// </summary>
	public static ServiceAPI sp;
	public static POP_TYPE currentPopUp = POP_TYPE.NONE;
	public static bool isLoadIPLDATA;
	public static bool isLoadedLiveScoreAPICallerData;
	public static bool isTryToConnectServer;
	public static bool isUserAllowToLogOut;
	public static bool issavedata = false;
	public static bool IsIPLRewarded = false;
	public static int SelectedGroup;

	public int Total_Coins, Total_Runs, Total_level, Total_PowerUp, Weekly_Total_PowerUp, IPL_Total_PowerUp;
	public bool isFunMode, isPlayingIPL, isPlayingWeekly_Tournament, isPlayingTournament;
	public bool IngameFlag, isLoading, showstartfunmodeinfo;
	public int LeagueSelectedNo = 1;
	public bool isMatchDraw, isPlayerTeamWin, isPlayerBatting, isBattingOnly, isBowlingOnly, isBattingBowling;
	public int CurrentMatchRuns, TargetRuns;
	public int playerTeamIndex, opponentTeamIndex, BatsManIndex, RunnerIndex, BowlerIndex;
	public string[] GROUND;
	public string[] TEAMS;
	public int cameraCount, controlCount;
	public bool isBackview, isButtonMode, isJoyStickMode, OverChange;
	public bool isLoginAsFacebookUser, isAllowWeeklyTornament, isendweeklytournament;
	public float dayindicatorx, dayindicatory, timestatusPosX, timestatusPosY;
	public bool store_popup_success, store_popup_Not_Succesfull, isGrandOfferClicked;
	public Color myOrangeColor, myGrayColor;
	public string faceBookPostMsg = string.Empty;

	void Awake()
	{
		_instance = this;
		sp = new ServiceAPI(ConstantsForPush.ApiKey, ConstantsForPush.SecretKey);
	}

	/// <summary>
	/// The day's deadline of the player's group from the fetched schedule; "23_12_10" until one is loaded.
	/// </summary>
	public static string GroupATeamTime { get { return GroupTime(true); } }
	public static string GroupBTeamTime { get { return GroupTime(false); } }

	/// <summary>
	/// groupA picks GroupAStartTime, otherwise GroupBStartTime. The match entry is looked up by the
	/// exact stored "currentDateFromServer" text, so a date the schedule lacks gives the default.
	/// </summary>
	static string GroupTime(bool groupA)
	{
		DataFetcher.FetchDataResponseOfIPL.MatchInfo today;
		if (!DataFetcher.FetchDataResponseOfIPL.matchDetails.TryGetValue(PlayerPrefs.GetString("currentDateFromServer"), out today))
			return "23_12_10";
		string time = groupA ? today.GroupAStartTime : today.GroupBStartTime;
		return string.IsNullOrEmpty(time) ? "23_12_10" : time;
	}

	// The id SaveData uses: the Facebook id for a logged-in Facebook player, else the unique id.
	static bool IsFacebookPlayer
	{
		// Both conditions must hold. For example, a set isLoginAsFacebookUser with an expired
		// Facebook login gives the unique id, the custom user name and "customUser".
		get { return SharedInstance.isLoginAsFacebookUser && FB.IsLoggedIn; }
	}
	static string PlayerId
	{
		get { return IsFacebookPlayer ? FB.UserId : ConstantUserLogin.Uniqueid; }
	}
	static string PlayerName
	{
		get { return IsFacebookPlayer ? FaceBookLoginmanager.FacebookUsername : ConstantUserLogin.userName; }
	}
	static string TypeOfLogin
	{
		get { return IsFacebookPlayer ? "facebookUser" : "customUser"; }
	}

	public void SetGameLevel()
	{
		// Stores the level only locally; SavePlayerDataToServer is the call that sends it.
		PlayerPrefs.SetInt("Total_level", Total_level);
	}

	public void GetDataFromServer()
	{
		// Fetches the player's document by matching its "id" field to PlayerId.
		new DataFetcher(sp, DATABASE, PLAYER_COLLECTION, "id", PlayerId).FetchData();
	}

	public void SavePlayerDataToServer()
	{
		PlayerDatabase player = new PlayerDatabase();
		player.id = PlayerId;
		player.Usename = PlayerName;
		player.coins = Total_Coins.ToString();
		player.runs = Total_Runs.ToString();
		player.typeOfLogin = TypeOfLogin;
		player.levels = Total_level.ToString();
		player.powerUps = Total_PowerUp.ToString();
		player.weeklyPowerUps = Weekly_Total_PowerUp.ToString();
		// The same runs as a number, beside the string copy in runs.
		player.sortRuns = Total_Runs;
		new SaveData(sp, JsonMapper.ToJson(player), DATABASE, PLAYER_COLLECTION).Tosavedata();
	}

	public void GetFbDataformServer()
	{
		// The flag is set before the check so that PlayerId and PlayerName resolve to the Facebook
		// values; the flag and Facebook id are also kept in PlayerPrefs.
		isLoginAsFacebookUser = true;
		PlayerPrefs.SetInt("isLoginAsFacebookUser", 1);
		PlayerPrefs.SetString("PrevLoginFbID", FB.UserId);
		new DataFetcher(sp, DATABASE, PLAYER_COLLECTION).CheckFbData();
	}

	/// <summary>
	/// A new Facebook player starts with the Facebook score as runs.
	/// </summary>
	public void GetFBData(string score)
	{
		int runs;
		// Text that is not a whole number gives 0: "120" becomes 120, "abc" becomes 0. The result
		// replaces any earlier total, locally and on the server.
		Total_Runs = int.TryParse(score, out runs) ? runs : 0;
		PlayerPrefs.SetInt("Total_Runs", Total_Runs);
		SavePlayerDataToServer();
	}

	public void ServerSignUpmanager()
	{
		// The email serves as both the user name and the email; UserResponse receives the result.
		sp.BuildUserService().CreateUser(ConstantUserLogin.emailId, ConstantUserLogin.password, ConstantUserLogin.emailId, new AssemblyCSharp.UserResponse());
	}

	public void GetCurrentPlayerRewarddata()
	{
		new DataFetcher(sp, DATABASE, "RewardManagement", "id", PlayerId).FetchCurrentUserRewardData();
	}

	public void SaveRewardDataToServer()
	{
		Dictionary<string, string> reward = new Dictionary<string, string>();
		reward.Add("id", PlayerId);
		reward.Add("userName", PlayerName);
		// Taken from the stored weekly total in PlayerPrefs, not from a field of this class.
		reward.Add("rewardRun", PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns").ToString());
		reward.Add("typeOfLogin", TypeOfLogin);
		new SaveData(sp, JsonMapper.ToJson(reward), DATABASE, "RewardManagement").ToSaveRewardData();
	}

	public void GetTimeTableOfIPL()
	{
		isLoadIPLDATA = false;
		new DataFetcher(sp, DATABASE, IPL_SCHEDULE_COLLECTION, "id", IPL_SCHEDULE_ID).FetchTimeTableData();
	}

	public void CallBeforeSettingT20_FIXTURE_SCREEN()
	{
		GetTimeTableOfIPL();
		// Starts the schedule fetch first, then the fetch of the player's daily document from the
		// collection of the stored date.
		new DataFetcher(sp, DATABASE, DailyIPLCollection, "id", PlayerId).FetchUserIPLData();
	}

	public void UpdateTimeFromServer()
	{
		CustomClassManager.GetCustomCodeInstance();
	}

	/// <summary>
	/// Writes the player's document of the day and season total; only while "Registered" is "yes".
	/// </summary>
	public void PostIPLDataToServer()
	{
		// Only the exact text "yes" passes.
		if (PlayerPrefs.GetString("Registered") != "yes")
			return;
		Dictionary<string, string> daily = new Dictionary<string, string>();
		daily.Add("id", PlayerId);
		daily.Add("userName", PlayerName);
		daily.Add("typeOfLogin", TypeOfLogin);
		daily.Add("dailyRuns", PlayerPrefs.GetInt("IPLCurrentMatchRunsSET").ToString());
		daily.Add("registeredTeam", PlayerPrefs.GetString("registeredTeam"));
		daily.Add("previousDayRegisteredTeam", PlayerPrefs.GetString("previousDayRegisteredTeam"));
		// Flags are written as bool.ToString text, "True" or "False". A missing pref reads as an
		// empty string, which gives "False".
		daily.Add("isPlayedCurrentT20", (PlayerPrefs.GetString("isPlayedCurrentT20") == "yes").ToString());
		daily.Add("isUserGetReward", (PlayerPrefs.GetString("isUserGetReward") == "yes").ToString());
		daily.Add("isUserRegistered", (PlayerPrefs.GetString("registeredTeam") != string.Empty).ToString());
		daily.Add("SelectedGroup", PlayerPrefs.GetInt("SelectedGroup").ToString());
		daily.Add("IPLWicketCountSET", PlayerPrefs.GetInt("IPLWicketCountSET").ToString());
		daily.Add("IPLNoOfOversDoneSET", PlayerPrefs.GetInt("IPLNoOfOversDoneSET").ToString());
		daily.Add("IPLgoodBallCnt", PlayerPrefs.GetInt("IPLgoodBallCnt").ToString());
		// The document keys differ from the pref names they read, here and in the next two lines,
		// so renaming either side changes what the readers get.
		daily.Add("IPLNoOfBallsThrown", PlayerPrefs.GetInt("IPLNoOfBallsThrownSET").ToString());
		daily.Add("IPLTotalGameExtrasSET", PlayerPrefs.GetInt("IPLTotalGameExtrasSET").ToString());
		daily.Add("IPLBallsTypeListCount", PlayerPrefs.GetInt("IPLBallsTypeList.Count").ToString());
		daily.Add("isTodayMatchLogin", PlayerPrefs.GetInt("isTodayMatchLogin").ToString());
		daily.Add("iplPowerUps", PlayerPrefs.GetInt("IPLTotal_PowerUp").ToString());
		// Delete then insert: Tosavedata's one-insert guard stays free for a new season total.
		new SaveData(sp, JsonMapper.ToJson(daily), DATABASE, DailyIPLCollection).DeletePlayerData();

		Dictionary<string, string> season = new Dictionary<string, string>();
		season.Add("id", PlayerId);
		season.Add("name", PlayerName);
		// The season total is the earlier runs plus today's: 300 and 45 give "345".
		season.Add("total", (PlayerPrefs.GetInt("UserPreviousIPlRuns") + PlayerPrefs.GetInt("IPLCurrentMatchRunsSET")).ToString());
		season.Add("matchPlayed", PlayerPrefs.GetInt("IPLMATCHPLAYED").ToString());
		season.Add("typeOfLogin", TypeOfLogin);
		new SaveData(sp, JsonMapper.ToJson(season), DATABASE, "IPLTOURNAMENTDATA").Tosavedata();
	}

	static string DailyIPLCollection
	{
		// One collection per server date, with the date's separators made safe by ReplaceString.
		get { return ReplaceString(PlayerPrefs.GetString("currentDateFromServer")) + "_IPLUSERDAILYDATA"; }
	}

	public static void GetTotalRunsinIPLBYUSER()
	{
		// Static, but it still needs sp and, through PlayerId, SharedInstance, so a GameManager
		// must have woken.
		new DataFetcher(sp, DATABASE, "IPLTOURNAMENTDATA", "id", PlayerId).FetchTotalRunsByUserIPl();
	}

	public void GoTOMainMenu()
	{
		isPlayingIPL = false;
		// Clears the tournament flag before switching the screen to the main menu.
		GameStates.SetCurrent_State_TO(GAME_STATE.MAIN_MENU);
	}

	/// <summary>
	/// A date as part of a collection name: every character but letters and digits becomes '_'.
	/// </summary>
	public static string ReplaceString(string date)
	{
		// Each character is replaced one for one, so the length is kept: "a.b c" gives "a_b_c". A
		// null date throws.
		return Regex.Replace(date, "[^A-Za-z0-9]", "_");
	}

	public void PostFbMessage(string message)
	{
		if (string.IsNullOrEmpty(message))
			return;
		// The message is URL-escaped and sent as a query parameter. Empty or null messages send
		// nothing, and no callback observes the result.
		FB.API("me/feed?message=" + System.Uri.EscapeDataString(message), Facebook.HttpMethod.POST, null);
	}

	public void ResetWeeklyMatchPrefs()
	{
		new DataFetcher.FetchRewardinfoResponse().WeeklyReset("W");
	}

	public void ResetNormalMatchPrefs()
	{
		DataFetcher.FetchRewardinfoResponse reset = new DataFetcher.FetchRewardinfoResponse();
		// Runs the same reset for three codes in turn, where the weekly reset uses one.
		reset.WeeklyReset("Q");
		reset.WeeklyReset("T");
		reset.WeeklyReset("H");
	}
}
