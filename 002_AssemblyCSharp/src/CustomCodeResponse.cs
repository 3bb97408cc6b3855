/*
 * Handles the server's date and time replies and drives the daily IPL cycle through PlayerPrefs.
 * Both success paths do the same work: cache the server date, trigger the leaderboard load and
 * fixture setup once, and pick a cutoff time. When the date has changed, they roll the day over by
 * banking runs, resetting flags, counting a match and posting data. Otherwise they close the day
 * once fewer than 600 seconds remain before the cutoff. OnSuccess reads the "Date" and "Time"
 * keys, and OnSucess reads "Current_date" and "Current_time" from a raw string. Static members
 * hold the last date and time and the one-time load flag across instances.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;
using UnityEngine;
using System.Collections;

public class CustomCodeResponse : App42CallBack
{
	private static CustomCodeResponse _instance;
	
	public string responseGet{get;set;}
	public string exceptionOccur{get;set;}
	/// <summary>
	/// These are static, so other code can read the last server date and time without holding an
	/// instance.
	/// </summary>
	public static string currentDateFromServer {get;set;}
	public static string currentTimeFromServer {get;set;}
	/// <summary>
	/// This flag is process-wide, so the leaderboard fetch and fixture setup run once per app run,
	/// whichever success method arrives first.
	/// </summary>
	private static bool IsLoadIplData {  get; set;  }	

	public CustomCodeResponse () {
		responseGet = string.Empty;
		exceptionOccur = string.Empty;
	}
	
	/// <summary>
	/// CustomClassManager creates its own instance with new, so this lazily created instance is a
	/// separate object.
	/// </summary>
	public static CustomCodeResponse GetInstance()
	{
		if(_instance == null)
		{
			_instance = new CustomCodeResponse();
		}
		return _instance;
	}
	
	
	public void OnSuccess(object response)
	{
		
		// The cast throws if the response is not a JObject.
		JObject apiResponse = (JObject )response;
		
		responseGet = response.ToString();
		
		// GetObject returns an empty string for a missing key, so a reply without "Date" or "Time"
		// yields "" rather than null.
		Hashtable hash = MiniJSON.jsonDecode (responseGet) as Hashtable;
		string res = hash.GetObject ("Date") as string;
		// The stored date is rewritten only when it differs. Either way, currentDateFromServer
		// ends up equal to the stored value.
		if(PlayerPrefs.GetString("currentDateFromServer") != (hash.GetObject("Date") as string)) {
			currentDateFromServer = (hash.GetObject("Date") as string);
			PlayerPrefs.SetString("currentDateFromServer", currentDateFromServer);
		}else {
			currentDateFromServer = PlayerPrefs.GetString("currentDateFromServer");
		}

		if (!IsLoadIplData) {
			IsLoadIplData = true;
			IPlLeadearBoardManager.GetIPLeaderBoard(IPlLeadearBoardManager.IPLLeaderBoardType.HATTRICK).GetIPlLeaderBoard();
			GameManager.SharedInstance.CallBeforeSettingT20_FIXTURE_SCREEN ();
		}
		currentTimeFromServer = hash.GetObject("Time") as string;
		// The cutoff for registered players is their group's team time, where group 0 uses A and
		// any other group uses B. Everyone else gets "23_12_10", which is 23*3600 + 12*60 + 10 =
		// 83530 seconds.
		string REMAININGTIMESTR = "0";
		if(PlayerPrefs.GetString("Registered") == "yes") {
			REMAININGTIMESTR = (PlayerPrefs.GetInt("SelectedGroup") == 0) ? GameManager.GroupATeamTime : GameManager.GroupBTeamTime;
		}else {
						REMAININGTIMESTR = "23_12_10";
		}
		// The rollover runs once per new date, because PreviousDate is set to that date inside the
		// block.
		if(PlayerPrefs.GetString("currentDateFromServer") != PlayerPrefs.GetString("PreviousDate")) {
			
			// Runs from a day that was not closed as played are added to the cumulative total
			// before the current runs are zeroed.
			if(PlayerPrefs.GetString("isPlayedCurrentT20") != "yes") {
				PlayerPrefs.SetInt("UserPreviousIPlRuns", PlayerPrefs.GetInt("UserPreviousIPlRuns") + PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
			}
			PlayerPrefs.SetInt("IPLCurrentMatchRunsSET",0);
			PlayerPrefs.SetString("previousDayRegisteredTeam", PlayerPrefs.GetString("registeredTeam"));
			PlayerPrefs.SetString("PreviousDate", PlayerPrefs.GetString("currentDateFromServer"));
			PlayerPrefs.SetString("isPlayedCurrentT20","no");

			ResetallParameter();
			int iplMatchPlayed = PlayerPrefs.GetInt("IPLMATCHPLAYED");
			iplMatchPlayed ++;
			PlayerPrefs.SetInt("IPLMATCHPLAYED", iplMatchPlayed);
			PlayerPrefs.SetInt("isTodayTimeOver", 0);
			PlayerPrefs.SetString("registeredTeam", string.Empty);
			// Registered is "yes" only while PostIPLDataToServer runs and is left "no" afterwards.
			PlayerPrefs.SetString("Registered", "yes");
			
			GameManager.SharedInstance.PostIPLDataToServer();
			PlayerPrefs.SetString("Registered", "no");
			PlayerPrefs.SetInt("isTodayMatchLogin", 0);
			// After a rollover, the cutoff check waits for the next reply.
			return;
		}
		// Remaining time is below ten minutes or negative once the cutoff has passed. For example,
		// a time of "23_05_00" is 83100 seconds against a cutoff of 83530, which leaves 430 and
		// closes the day.
		if(ReturnRemainingTime(currentTimeFromServer,REMAININGTIMESTR) < 600.0) {
			if(GameStates.currentState == GAME_STATE.INGAME || GameStates.currentState == GAME_STATE.T20_FIXTURE_SCREEN ) {
				if(PlayerPrefs.GetString("isPlayedCurrentT20") != "yes" && GameManager.SharedInstance.isPlayingIPL) {
					GameManager.SharedInstance.GoTOMainMenu();
					PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);
				}
			}
			PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);
			PlayerPrefs.SetString("Registered", "no");
			// isTodayTimeOver and isPlayedCurrentT20 are both set just below, so the runs are
			// banked at most once per day.
			if(PlayerPrefs.GetInt("isTodayTimeOver") != 1 && PlayerPrefs.GetString("isPlayedCurrentT20") != "yes") {
				PlayerPrefs.SetInt("UserPreviousIPlRuns", PlayerPrefs.GetInt("UserPreviousIPlRuns") + PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
			} 
			PlayerPrefs.SetString("isPlayedCurrentT20","yes");
			PlayerPrefs.SetInt("isTodayTimeOver", 1);
		}else {
			// More than ten minutes remain, so the day is marked open again.
			PlayerPrefs.SetInt("isTodayTimeOver", 0);
		}

		if(PlayerPrefs.GetString("Registered") == "no")return;
		
		
	}

	/// <summary>
	/// This follows the same flow as OnSuccess but takes a JSON string. It stops early when
	/// "Current_time" is missing (it comes back as "") or has no underscore separator.
	/// </summary>
	public void OnSucess(string responseGet) {
		Hashtable hash = MiniJSON.jsonDecode (responseGet) as Hashtable;
		string currentTime = hash.GetObject("Current_time") as string;
		if(currentTime == null || !currentTime.Contains("_")) {
			return;
		}
		if(PlayerPrefs.GetString("currentDateFromServer") != (hash.GetObject("Current_date") as string)) {
			currentDateFromServer = (hash.GetObject("Current_date") as string);
			PlayerPrefs.SetString("currentDateFromServer", currentDateFromServer);
		}else {
			currentDateFromServer = PlayerPrefs.GetString("currentDateFromServer");
		}
		if (!IsLoadIplData) {
			IsLoadIplData = true;
			IPlLeadearBoardManager.GetIPLeaderBoard(IPlLeadearBoardManager.IPLLeaderBoardType.HATTRICK).GetIPlLeaderBoard();
			GameManager.SharedInstance.CallBeforeSettingT20_FIXTURE_SCREEN ();
		}
		currentTimeFromServer = hash.GetObject("Current_time") as string;
		string REMAININGTIMESTR = "0";
		if(PlayerPrefs.GetString("Registered") == "yes") {
			REMAININGTIMESTR = (PlayerPrefs.GetInt("SelectedGroup") == 0) ? GameManager.GroupATeamTime : GameManager.GroupBTeamTime;
		}else {
			REMAININGTIMESTR = "23_12_10";
		}
		if(PlayerPrefs.GetString("currentDateFromServer") != PlayerPrefs.GetString("PreviousDate")) {
			
			if(PlayerPrefs.GetString("isPlayedCurrentT20") != "yes") {
				PlayerPrefs.SetInt("UserPreviousIPlRuns", PlayerPrefs.GetInt("UserPreviousIPlRuns") + PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
			}
			PlayerPrefs.SetInt("IPLCurrentMatchRunsSET",0);
			PlayerPrefs.SetString("previousDayRegisteredTeam", PlayerPrefs.GetString("registeredTeam"));
			PlayerPrefs.SetString("PreviousDate", PlayerPrefs.GetString("currentDateFromServer"));
			PlayerPrefs.SetString("isPlayedCurrentT20","no");


			ResetallParameter();
			int iplMatchPlayed = PlayerPrefs.GetInt("IPLMATCHPLAYED");
			iplMatchPlayed ++;
			PlayerPrefs.SetInt("IPLMATCHPLAYED", iplMatchPlayed);
			PlayerPrefs.SetInt("isTodayTimeOver", 0);
			PlayerPrefs.SetString("registeredTeam", string.Empty);
			PlayerPrefs.SetString("Registered", "yes");
			
			GameManager.SharedInstance.PostIPLDataToServer();
			PlayerPrefs.SetString("Registered", "no");
			PlayerPrefs.SetInt("isTodayMatchLogin", 0);
			return;
		}
		Debug.Log("ReturnRemainingTime" + currentTimeFromServer + ">>>>" + REMAININGTIMESTR);
		Debug.Log("ReturnRemainingTime34" + ReturnRemainingTime(currentTimeFromServer,REMAININGTIMESTR));
		if(ReturnRemainingTime(currentTimeFromServer,REMAININGTIMESTR) < 600.0) {
			if(GameStates.currentState == GAME_STATE.INGAME || GameStates.currentState == GAME_STATE.T20_FIXTURE_SCREEN ) {
				if(PlayerPrefs.GetString("isPlayedCurrentT20") != "yes" && GameManager.SharedInstance.isPlayingIPL) {
					GameManager.SharedInstance.GoTOMainMenu();
					PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);
				}
			}
			PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);
			PlayerPrefs.SetString("Registered", "no");
			if(PlayerPrefs.GetInt("isTodayTimeOver") != 1 && PlayerPrefs.GetString("isPlayedCurrentT20") != "yes") {
				PlayerPrefs.SetInt("UserPreviousIPlRuns", PlayerPrefs.GetInt("UserPreviousIPlRuns") + PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
			} 
			PlayerPrefs.SetString("isPlayedCurrentT20","yes");
			PlayerPrefs.SetInt("isTodayTimeOver", 1);
		}else {
			PlayerPrefs.SetInt("isTodayTimeOver", 0);
		}

		if(PlayerPrefs.GetString("Registered") == "no")return;
		
		
	}


	/// <summary>
	/// The result is MatchTime minus currentTime in seconds. It is positive before the cutoff and
	/// negative after it.
	/// </summary>
	private double ReturnRemainingTime(string currentTime,string MatchTime) {
		int returnTime = GetTimeInSec(MatchTime) - GetTimeInSec(currentTime);
		return returnTime;
	}

	/// <summary>
	/// This parses "H_M_S" into seconds. Non-numeric parts count as 0 and parts after the third are
	/// ignored, so "10_30" gives 37800.
	/// </summary>
	private int GetTimeInSec(string currentTime) {
		string[] TimeStr = currentTime.Split('_');
		int returnTime = 0;
		for(int i = 0; i < TimeStr.Length; i++) {
			int countTime = 0;
			switch(i) {
				case 0:
						returnTime += (int.TryParse(TimeStr[0],out countTime)) ? (countTime * 60 * 60) : 0;
						break;
				case 1:
						returnTime += (int.TryParse(TimeStr[1],out countTime)) ? (countTime * 60) : 0;
						break;
				case 2:
						returnTime += (int.TryParse(TimeStr[2],out countTime)) ? countTime : 0;
						break;
			}
		}
		return returnTime;
	}
	/// <summary>
	/// This clears the daily reward and play flags and refills the IPL power-ups to 30.
	/// </summary>
	public void ResetallParameter() {
		
		PlayerPrefs.SetString("isUserGetReward" ,"no");
		PlayerPrefs.SetString("isPlayedCurrentT20","no");
		PlayerPrefs.SetInt("IPLTotal_PowerUp", 30);
		PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 0);

		
	}
	/// <summary>
	/// The error message is kept, and GameManager is asked to fetch the time again.
	/// </summary>
	public void OnException(Exception e)
	{
		exceptionOccur = e.Message;
		GameManager.SharedInstance.UpdateTimeFromServer ();
	}
}
