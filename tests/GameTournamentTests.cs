using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.StandIn;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs G8 (IPL tournament) and G9 (weekly tournament), and the rules they rest on.
[Collection("Engine")]
public class GameTournamentTests
{
	/// <summary>
	/// DAILY is TODAY's date with underscores, and the game writes the day's documents there after
	/// a reply dated TODAY; changing one of the two needs the other changed in step.
	/// </summary>
	const string DB = GameManager.DATABASE, SEASON = "IPLTOURNAMENTDATA", TODAY = "2015-04-12", DAILY = "2015_04_12_IPLUSERDAILYDATA";
	const string REWARDS = "RewardManagement", INFO = "WeeklyRewardInfo";
	/// <summary>
	/// xUnit builds a new class instance for each test case, so each case gets its own fixture.
	/// </summary>
	readonly GameFixture game = new GameFixture();

	GameManager M { get { return game.Manager; } }

	public GameTournamentTests()
	{
		ConstantUserLogin.Uniqueid = "p1";
		ConstantUserLogin.userName = "Ravi";
		CustomClassManager._instance = null;
		GameManager.IsIPLRewarded = GameManager.issavedata = false;
		// Most tests should skip the first-reply load, so it is marked done here; G8 switches it
		// back off.
		FirstReplyDone(true);
	}

	// CustomCodeResponse loads the winner board and fixtures on the first reply of the process; a test picks.
	static void FirstReplyDone(bool done)
	{
		// The property is static and non-public, so it is set through reflection with a null
		// target. If the property were renamed, GetProperty would return null and this line would
		// throw.
		typeof(CustomCodeResponse).GetProperty("IsLoadIplData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, done);
	}

	static void Clock(string time)
	{
		DateTime t = DateTime.Parse(time, CultureInfo.InvariantCulture);
		App42StandIn.Clock = () => t;
	}

	static void Add(string collection, string json)
	{
		// Test JSON is written with single quotes, and every apostrophe becomes a double quote, so
		// values written here cannot contain an apostrophe.
		App42StandIn.AddDocument(DB, collection, json.Replace('\'', '"'));
	}

	static JsonData Doc(string collection, string id)
	{
		// Parses every stored document of the collection and returns the first whose id matches,
		// or null when none does. RunUntil conditions rely on that null while they wait for a
		// write.
		return App42StandIn.Documents(DB, collection).ConvertAll(JsonMapper.ToObject).Find(d => (string)d["id"] == id);
	}

	// The schedule document; each entry "date|match|time".
	static void Schedule(params string[] entries)
	{
		// Example: "2015-04-12|AvsB#CvsD|20_0_0#23_30_0" becomes
		// {"Date":"2015-04-12","Match":"AvsB#CvsD","Time":"20_0_0#23_30_0"}. The "#" is left in
		// for the game to split.
		Add(GameManager.IPL_SCHEDULE_COLLECTION, "{'id':'" + GameManager.IPL_SCHEDULE_ID + "','Description1':'Season 8','IPL':[" + string.Join(",",
			entries.Select(e => e.Split('|')).Select(e => "{'Date':'" + e[0] + "','Match':'" + e[1] + "','Time':'" + e[2] + "'}").ToArray()) + "]}");
	}

	static void Season(string id, int total, int played, string login = "customUser")
	{
		// total and matchPlayed are stored as strings, which is why the tests read them back with
		// (string) casts. The name is the id in upper case, which gives the "B", "E", "A" names on
		// the 5000-run board.
		Add(SEASON, "{'id':'" + id + "','name':'" + id.ToUpper() + "','total':'" + total + "','matchPlayed':'" + played + "','typeOfLogin':'" + login + "'}");
	}

	// Keeps the address of each download the game starts; each still fails at once through the fixture's proxy.
	sealed class AskedUrls : IWebProxy
	{
		/// <summary>
		/// The default proxy is captured when the recorder is built, so GetProxy hands back
		/// whatever that proxy returns after recording the address.
		/// </summary>
		readonly IWebProxy closed = WebRequest.DefaultWebProxy;
		public readonly ConcurrentQueue<Uri> Urls = new ConcurrentQueue<Uri>();
		public ICredentials Credentials { get; set; }
		/// <summary>
		/// Reporting no bypass makes every request ask GetProxy, so every address is recorded.
		/// </summary>
		public bool IsBypassed(Uri url) { return false; }
		public Uri GetProxy(Uri url) { Urls.Enqueue(url); return closed.GetProxy(url); }
	}

	static void Prefs(params object[] pairs)
	{
		// Takes key/value pairs in order. An int value goes to SetInt and any other value is cast
		// to string. An odd count, or a value that is neither int nor string, throws.
		for (int i = 0; i < pairs.Length; i += 2)
			if (pairs[i + 1] is int) PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
			else PlayerPrefs.SetString((string)pairs[i], (string)pairs[i + 1]);
	}

	static string Strip(string date, string time)
	{
		// Builds the minimal time reply: Strip(TODAY, "9_0_0") gives
		// {"Current_date":"2015-04-12","Current_time":"9_0_0"}.
		return "{\"Current_date\":\"" + date + "\",\"Current_time\":\"" + time + "\"}";
	}

	/// <summary>
	/// The whole IPL day change through UpdateTimeFromServer. The stored date is the day before,
	/// the match is unplayed with 40 runs, 300 runs are banked, and the season document already
	/// holds 300 + 40 = 340 over 3 matches.
	/// </summary>
	[Fact]
	public void IplTournament_G8()
	{
		Clock(TODAY + " 12:00:00");
		Schedule(TODAY + "|AvsB#CvsD|20_0_0#23_30_0");
		// The HitOutWinner names and the CoinToWinnerSupporter value of this winner board are what
		// the last two assertions read back.
		Add("DailyIPLWinner", "{'id':'DailyIplWinner','Daily1':'A','Daily2':'C','Team1':'Alpha','Team2':'Gamma','CoinToWinnerSupporter':'100','CoinsToDailyWinner':'500','HitOutWinner':['Mia','Sam'],'Date':'2015-04-11'}");
		Season("p1", 340, 3);
		Prefs("currentDateFromServer", "2015-04-11", "PreviousDate", "2015-04-11", "registeredTeam", "A", "isPlayedCurrentT20", "no",
			"IPLCurrentMatchRunsSET", 40, "UserPreviousIPlRuns", 300, "IPLMATCHPLAYED", 3);
		// Reopens the first-reply load, so this reply also reads the winner board and the
		// fixtures.
		FirstReplyDone(false);
		// Both statics are cleared so that the wait below passes only once the winner board and
		// the season runs have been read again.
		DailyWinnerDetails.team_1 = null;
		UserIplTotalRunsScored.ServerGetRuns = 0;

		M.UpdateTimeFromServer();

		// Waits for the day document, match 4 in the season document, the daily winner team and
		// the season runs, so every write checked below has landed.
		Assert.True(game.RunUntil(() => Doc(DAILY, "p1") != null && (string)Doc(SEASON, "p1")["matchPlayed"] == "4" && DailyWinnerDetails.team_1 == "A"
			&& UserIplTotalRunsScored.ServerGetRuns == 340));
		Assert.Equal(TODAY, PlayerPrefs.GetString("currentDateFromServer"));
		Assert.Equal(TODAY, PlayerPrefs.GetString("PreviousDate"));
		Assert.Equal(4, PlayerPrefs.GetInt("IPLMATCHPLAYED"));
		Assert.Equal(340, PlayerPrefs.GetInt("UserPreviousIPlRuns"));
		// The 40 unplayed runs went into the 340 bank, so the current match's runs restart at
		// zero.
		Assert.Equal(0, PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
		Assert.Equal("A", PlayerPrefs.GetString("previousDayRegisteredTeam"));
		Assert.Equal("no", PlayerPrefs.GetString("Registered"));
		Assert.Equal(30, PlayerPrefs.GetInt("IPLTotal_PowerUp"));
		Assert.Equal("340", (string)Doc(SEASON, "p1")["total"]);
		Assert.Equal("A", (string)Doc(DAILY, "p1")["previousDayRegisteredTeam"]);
		Assert.Equal("no", PlayerPrefs.GetString("isIPLOver"));
		Assert.Equal(new[] { "Mia", "Sam" }, IPlLeadearBoardManager.HATTRICKLeaderRecord.Select(r => r.name));
		Assert.Equal(100, PlayerPrefs.GetInt("CoinToWinnerSupporter"));
	}

	// A new date: unplayed runs banked, counters reset, one more match, the day's and the season's documents
	// posted, also for a player with neither yet; a played match banks nothing.
	[Theory]
	[InlineData("no", true, 340)]
	[InlineData("yes", false, 300)]
	public void DayRollOver(string played, bool newPlayer, int banked)
	{
		// In the new-player case there is no season document, so the game must create one; its
		// matchPlayed of 4 then comes from the IPLMATCHPLAYED pref of 3.
		if (!newPlayer)
			Season("p1", 300, 3);
		Prefs("currentDateFromServer", "2015-04-11", "PreviousDate", "2015-04-11", "isPlayedCurrentT20", played, "isTodayTimeOver", 1,
			"IPLCurrentMatchRunsSET", 40, "UserPreviousIPlRuns", 300, "IPLMATCHPLAYED", 3, "isUserGetReward", "yes", "IPLTotal_PowerUp", 4);
		// The reply carries TODAY while currentDateFromServer holds the day before, which starts
		// the roll-over. Unplayed: 300 + 40 = 340 is banked. Played: the bank stays at 300.
		CustomCodeResponse.GetInstance().OnSucess(Strip(TODAY, "9_0_0"));

		Assert.True(game.RunUntil(() => Doc(DAILY, "p1") != null && Doc(SEASON, "p1") != null && (string)Doc(SEASON, "p1")["matchPlayed"] == "4"));
		Assert.Equal(banked.ToString(), (string)Doc(SEASON, "p1")["total"]);
		Assert.Equal(banked, PlayerPrefs.GetInt("UserPreviousIPlRuns"));
		Assert.Equal("0", (string)Doc(DAILY, "p1")["dailyRuns"]);
		Assert.Equal("False", (string)Doc(DAILY, "p1")["isUserRegistered"]);
		Assert.Equal(new object[] { TODAY, "no", "no", "no", 30, 0, 0 }, new object[] { PlayerPrefs.GetString("PreviousDate"),
			PlayerPrefs.GetString("isPlayedCurrentT20"), PlayerPrefs.GetString("isUserGetReward"), PlayerPrefs.GetString("Registered"),
			PlayerPrefs.GetInt("IPLTotal_PowerUp"), PlayerPrefs.GetInt("isTodayTimeOver"), PlayerPrefs.GetInt("IPLCurrentMatchRunsSET") });
	}

	// Seconds left from the server's H_M_S time to the deadline (the group's start time for a registered
	// player, else 23_12_10): under 600 locks the day. Missing parts count 0, parts past the third are ignored.
	[Theory]
	[InlineData(false, 0, "23_2_11", true)]
	[InlineData(false, 0, "23_2_10", false)]
	[InlineData(true, 0, "19_50_1", true)]
	[InlineData(true, 1, "19_50_1", false)]
	[InlineData(true, 1, "23_59_59", true)]
	[InlineData(true, 0, "19_50", false)]
	[InlineData(true, 0, "19_55_0_99", true)]
	[InlineData(true, 0, "19_x_0", false)]
	public void DeadlineLock(bool registered, int group, string now, bool locked)
	{
		// Group 0 starts at 20_0_0 and group 1 at 23_30_0. 23:12:10 − 23:02:11 = 599 s, so locked;
		// 23_2_10 leaves 600 s, so open. 20:00:00 − 19:50:01 = 599 s, so locked for group 0 but
		// far from group 1's start. 23_59_59 is past 23_30_0, so locked. "19_50" leaves 600 s, so
		// open. "19_55_0_99" drops the 99 and leaves 300 s, so locked.
		LoadSchedule(TODAY + "|AvsB#CvsD|20_0_0#23_30_0");
		Prefs("currentDateFromServer", TODAY, "PreviousDate", TODAY, "Registered", registered ? "yes" : "no", "SelectedGroup", group,
			"isPlayedCurrentT20", "no", "IPLCurrentMatchRunsSET", 40, "UserPreviousIPlRuns", 300);
		CustomCodeResponse.GetInstance().OnSucess(Strip(TODAY, now));

		Assert.Equal(locked ? 1 : 0, PlayerPrefs.GetInt("isTodayTimeOver"));
		Assert.Equal(locked ? "yes" : "no", PlayerPrefs.GetString("isPlayedCurrentT20"));
		// A lock also marks the match played and banks 300 + 40 = 340.
		Assert.Equal(locked ? 340 : 300, PlayerPrefs.GetInt("UserPreviousIPlRuns"));
	}

	// Locked: an unplayed IPL match is left for the main menu, registration ends, runs are banked once however
	// often the server answers; a played match is not left.
	[Fact]
	public void LockLeavesMatchOnce()
	{
		Prefs("currentDateFromServer", TODAY, "PreviousDate", TODAY, "Registered", "yes", "isPlayedCurrentT20", "no",
			"IPLCurrentMatchRunsSET", 40, "UserPreviousIPlRuns", 300, "IPLisShowGameSaveDataPopup", 1);
		// The player is put in an IPL match in the in-game state, so the lock has a match to
		// leave.
		M.isPlayingIPL = true;
		GameStates.SetCurrent_State_TO(GAME_STATE.INGAME);
		CustomCodeResponse.GetInstance().OnSucess(Strip(TODAY, "23_5_0"));
		// A second reply inside the lock window must not bank the 40 runs again, which the 340
		// below checks.
		CustomCodeResponse.GetInstance().OnSucess(Strip(TODAY, "23_6_0"));

		Assert.Equal(GAME_STATE.MAIN_MENU, GameStates.currentState);
		Assert.False(M.isPlayingIPL);
		Assert.Equal("no", PlayerPrefs.GetString("Registered"));
		Assert.Equal(0, PlayerPrefs.GetInt("IPLisShowGameSaveDataPopup"));
		Assert.Equal(340, PlayerPrefs.GetInt("UserPreviousIPlRuns"));

		// The first lock already set isPlayedCurrentT20 to "yes", so this reply finds a played
		// match and the fixture screen stays.
		M.isPlayingIPL = true;
		GameStates.SetCurrent_State_TO(GAME_STATE.T20_FIXTURE_SCREEN);
		CustomCodeResponse.GetInstance().OnSucess(Strip(TODAY, "23_7_0"));
		Assert.Equal(GAME_STATE.T20_FIXTURE_SCREEN, GameStates.currentState);
	}

	// The strip: status "0" shows the message, another the strip title, a missing status counts as "1"; while
	// IPL is played its time is replayed every 100 frames (here a new day), and the replay stops with play.
	[Fact]
	public void TimeStripAndReplay()
	{
		TimeStripApiResponse strip = new TimeStripApiResponse();
		// The bytes are encoded as ASCII, so the test replies keep to ASCII text.
		strip.OnSucess(Encoding.ASCII.GetBytes("{\"Current_date\":\"2015-04-13\",\"Current_time\":\"9_0_0\",\"match_status\":\"0\",\"message\":\"Rain\"}"));
		Assert.Equal(new[] { "2015-04-13", "9_0_0", "0", "Rain" }, new[] { LiveScoreStripDataBase.sharedInstance.Current_date,
			LiveScoreStripDataBase.sharedInstance.Current_time, LiveScoreStripDataBase.sharedInstance.match_status, LiveScoreStripDataBase.sharedInstance.title });
		string reply = "{\"Current_date\":\"2015-04-13\",\"Current_time\":\"9_0_5\",\"strip_title\":{\"title\":\"A vs B\"}}";
		strip.OnSucess(Encoding.ASCII.GetBytes(reply));
		Assert.Equal("1", LiveScoreStripDataBase.sharedInstance.match_status);
		Assert.Equal("A vs B", LiveScoreStripDataBase.sharedInstance.title);
		// This last reply, dated 2015-04-13, is the time the replay below reads as a new day
		// against TODAY in the prefs.
		Assert.Equal(reply, PhotoPicker.responseofTimeApiStrip);

		Prefs("currentDateFromServer", TODAY, "PreviousDate", TODAY, "IPLMATCHPLAYED", 3);
		M.isPlayingIPL = true;
		game.Picker.StartTimeUpdater();
		// After 98 frames the replay has not run yet; one more frame runs it. The day change then
		// takes matches from 3 to 4 and moves PreviousDate.
		Engine.RunFrames(98);
		Assert.Equal(3, PlayerPrefs.GetInt("IPLMATCHPLAYED"));
		Assert.True(PhotoPicker.IsTimerStart);
		Engine.RunFrames(1);
		Assert.Equal(4, PlayerPrefs.GetInt("IPLMATCHPLAYED"));
		Assert.Equal("2015-04-13", PlayerPrefs.GetString("PreviousDate"));
		// Once IPL play stops, two frames are enough for the timer to switch off.
		M.isPlayingIPL = false;
		Engine.RunFrames(2);
		Assert.False(PhotoPicker.IsTimerStart);
	}

	/// <summary>
	/// Blocks until GameManager.isLoadIPLDATA is set, so callers see the parsed schedule.
	/// </summary>
	void LoadSchedule(params string[] entries)
	{
		Schedule(entries);
		M.GetTimeTableOfIPL();
		Assert.True(game.RunUntil(() => GameManager.isLoadIPLDATA));
	}

	// The schedule by date: "#" splits a day's matches into groups and their start times; a single match has
	// group A only; the first entry of a date wins. No "IPL" list: the IPL is over.
	[Fact]
	public void ScheduleGroups()
	{
		// Three entries cover only two dates. The later TODAY entry, XvsY, loses to the first, so
		// there are 2 dates and TODAY keeps AvsB#CvsD.
		LoadSchedule(TODAY + "|AvsB#CvsD|20_0_0#23_30_0", "2015-04-13|EvsF|16_0_0", TODAY + "|XvsY|10_0_0");

		var details = DataFetcher.FetchDataResponseOfIPL.matchDetails;
		Assert.Equal(2, details.Count);
		Assert.Equal(new[] { "AvsB", "CvsD" }, details[TODAY].groupMatch);
		// A group's teams come from splitting its match on "vs": "CvsD" gives C and D.
		Assert.Equal(new[] { "C", "D" }, details[TODAY].teamsOFGroup[1]);
		Assert.Equal(new[] { "E", "F" }, details["2015-04-13"].teamsOFGroup[0]);
		Assert.Equal("Season 8", DataFetcher.FetchDataResponseOfIPL.Description1);
		Assert.Equal("no", PlayerPrefs.GetString("isIPLOver"));

		App42StandIn.Reset();
		// After the reset, the only schedule document has no IPL list, which marks the season over
		// and empties the match details.
		Add(GameManager.IPL_SCHEDULE_COLLECTION, "{'id':'" + GameManager.IPL_SCHEDULE_ID + "','Description1':'See you next year'}");
		M.GetTimeTableOfIPL();
		Assert.True(game.RunUntil(() => GameManager.isLoadIPLDATA));
		Assert.Equal("yes", PlayerPrefs.GetString("isIPLOver"));
		Assert.Empty(DataFetcher.FetchDataResponseOfIPL.matchDetails);
	}

	// The player's day from the server into PlayerPrefs, then the season total less today's runs.
	[Fact]
	public void DailyDataAndSeasonTotal()
	{
		Prefs("currentDateFromServer", TODAY, "isTodayTimeOver", 0);
		Add(DAILY, "{'id':'p1','userName':'Ravi','dailyRuns':'55','registeredTeam':'C','previousDayRegisteredTeam':'A','isUserRegistered':'True'," +
			"'isPlayedCurrentT20':'False','isUserGetReward':'False','SelectedGroup':'1','IPLWicketCountSET':'2','IPLNoOfOversDoneSET':'3','iplPowerUps':'12'}");
		// The season total of 355 less today's 55 daily runs gives the 300 the wait looks for.
		Season("p1", 355, 5);
		M.CallBeforeSettingT20_FIXTURE_SCREEN();

		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("UserPreviousIPlRuns") == 300));
		// String flags come back as yes/no: isUserRegistered "True" gives Registered "yes", and
		// "False" gives "no". SelectedGroup 1 reaches both the pref and GameManager.SelectedGroup.
		Assert.Equal(new object[] { "yes", "C", "A", "no", "no", 1, 1, 55, 12, 2, 3 }, new object[] { PlayerPrefs.GetString("Registered"),
			PlayerPrefs.GetString("registeredTeam"), PlayerPrefs.GetString("previousDayRegisteredTeam"), PlayerPrefs.GetString("isUserGetReward"),
			PlayerPrefs.GetString("isPlayedCurrentT20"), PlayerPrefs.GetInt("SelectedGroup"), GameManager.SelectedGroup,
			PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"), PlayerPrefs.GetInt("IPLTotal_PowerUp"), PlayerPrefs.GetInt("IPLWicketCountSET"),
			PlayerPrefs.GetInt("IPLNoOfOversDoneSET") });
		Assert.Equal(300, UserIplTotalRunsScored.ServerGetRuns);
	}

	// Nothing on the server yet (2601): an unregistered day with 30 power-ups and no season runs.
	[Fact]
	public void DailyDataNotFound()
	{
		// Values left from an earlier day are seeded so the test shows that the not-found reply
		// clears them.
		Prefs("currentDateFromServer", TODAY, "Registered", "yes", "IPLCurrentMatchRunsSET", 9, "UserPreviousIPlRuns", 70, "IPL_TotalRuns", 70);
		M.CallBeforeSettingT20_FIXTURE_SCREEN();

		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("UserPreviousIPlRuns") == 0 && PlayerPrefs.GetInt("IPL_TotalRuns") == 0));
		Assert.Equal("no", PlayerPrefs.GetString("Registered"));
		Assert.Equal(0, PlayerPrefs.GetInt("IPLCurrentMatchRunsSET"));
		Assert.Equal(30, PlayerPrefs.GetInt("IPLTotal_PowerUp"));
		Assert.Equal(30, M.IPL_Total_PowerUp);
	}

	// Other errors fetch the day again, three times at most; an error that is not the server's JSON is dropped.
	[Fact]
	public void DailyDataRetriesThreeTimes()
	{
		Add(DAILY, "{'id':'p1','dailyRuns':'5'}");
		App42CallBack reply = new UserIplResponse(new DataFetcher(GameManager.sp, DB, DAILY, "id", "p1"));
		// The counter is static and shared, so the test measures the change from its value before
		// the errors.
		int before = UserIplResponse.responsegetCount;
		reply.OnException(new Exception("socket closed"));
		// Five server errors, more than the limit, show the cap holds.
		for (int i = 0; i < 5; i++)
			reply.OnException(new App42Exception("{\"httpErrorCode\":\"500\",\"appErrorCode\":\"1500\"}"));
		// The frames let the queued refetches run before counting.
		Engine.RunFrames(3);
		Assert.Equal(3, UserIplResponse.responsegetCount - before);
	}

	// The four IPL boards and the 5000-run scorers: the day's top ten by daily runs, the season by total, the
	// daily winners (G8 test), the season winners over 5000 runs in at least 15 matches, with Facebook pictures.
	[Fact]
	public void IplLeaderBoards()
	{
		AskedUrls asked = new AskedUrls();
		// From here on, every download address passes through the recorder.
		WebRequest.DefaultWebProxy = asked;
		Prefs("currentDateFromServer", TODAY);
		// Twelve daily players with 10 to 120 runs, teams T1 and T0 by parity. The top ten run
		// from 120 down to 30, so d1 and d2 are cut, and d12 (120 runs, T0) leads.
		for (int i = 1; i <= 12; i++)
			Add(DAILY, "{'id':'d" + i + "','userName':'D" + i + "','dailyRuns':'" + i * 10 + "','registeredTeam':'T" + i % 2 + "','typeOfLogin':'customUser'}");
		// These seeds test the winner rule. a (5200 runs, 15 matches) and e (6100, 30) pass. b has
		// runs but only 14 matches, c has too few runs, and d has exactly 5000 and fails, so the
		// rule is more than 5000.
		Season("a", 5200, 15); Season("b", 9000, 14); Season("c", 700, 20); Season("d", 5000, 16); Season("e", 6100, 30, "facebookUser");
		foreach (IPlLeadearBoardManager.IPLLeaderBoardType kind in new[] { IPlLeadearBoardManager.IPLLeaderBoardType.DAILY,
			IPlLeadearBoardManager.IPLLeaderBoardType.FIVETHOUSANDSCORER, IPlLeadearBoardManager.IPLLeaderBoardType.T20SEASONWINNER })
			IPlLeadearBoardManager.GetIPLeaderBoard(kind).GetIPlLeaderBoard();
		DataFetcher scorers = new DataFetcher(GameManager.sp, DB, SEASON);
		ResponseOfFiveThousandScorer.RealfiveKScorer.Clear();
		scorers.FetchFiveThousandIPLScorer();

		Assert.True(game.RunUntil(() => IPlLeadearBoardManager.DailyLeaderRecord.Count == 10 && IPlLeadearBoardManager.T20SEASONWINNERRecord.Count == 2
			&& IPlLeadearBoardManager.FIVETHOUSANDSCORERLeaderRecord.Count == 5 && ResponseOfFiveThousandScorer.RealfiveKScorer.Count == 5));
		Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(i => i * 10), IPlLeadearBoardManager.DailyLeaderRecord.Select(r => r.runs));
		Assert.Equal(new[] { "D12", "T0" }, new[] { IPlLeadearBoardManager.DailyLeaderRecord[0].name, IPlLeadearBoardManager.DailyLeaderRecord[0].TeamSupport });
		// The 5000-run board lists all five by total: 9000, 6100, 5200, 5000, 700.
		Assert.Equal(new[] { "b", "e", "a", "d", "c" }, IPlLeadearBoardManager.FIVETHOUSANDSCORERLeaderRecord.Select(r => r.id));
		Assert.Equal(new[] { "B", "E", "A", "D", "C" }, ResponseOfFiveThousandScorer.RealfiveKScorer.Select(r => r.name));
		// Winners are ordered by runs, so e's 6100 comes before a's 5200.
		Assert.Equal(new[] { "E/6100/30", "A/5200/15" }, IPlLeadearBoardManager.T20SEASONWINNERRecord.Select(r => r.name + "/" + r.runs + "/" + r.matchNo));
		Assert.Equal(5, scorers.FetchNoOfDocumentIn5000IplLeaderBoard());
		Assert.True(game.RunUntil(() => asked.Urls.Count == 2));   // "e" on the 5000-run board and the season board
		// Only e logs in through Facebook, so its id is the only picture address asked for.
		Assert.All(asked.Urls, url => Assert.Equal("https://graph.facebook.com/e/picture", url.ToString()));
	}

	// The supporter bonus is paid when the day's document takes the reward, once only; the reward image is the
	// IPLReward user's file (not the service's own).
	[Fact]
	public void SupporterBonusOnceAndRewardImage()
	{
		Prefs("Initial_coin", 500, "CoinToWinnerSupporter", 100);
		string json = "{\"id\":\"p1\",\"isUserGetReward\":\"True\"}";
		// No day document exists yet, so this save cannot take the reward and no bonus is paid.
		new SaveData(GameManager.sp, json, DB, DAILY).ToIplUserRewardsavedata();
		Engine.RunFrames(2);
		Assert.False(GameManager.IsIPLRewarded);
		// The stored document now says "False". The first save flips it and pays the 100 bonus,
		// and the second finds "True" and pays nothing: 500 + 100 = 600.
		Add(DAILY, "{'id':'p1','isUserGetReward':'False'}");
		new SaveData(GameManager.sp, json, DB, DAILY).ToIplUserRewardsavedata();
		new SaveData(GameManager.sp, json, DB, DAILY).ToIplUserRewardsavedata();
		Engine.RunFrames(2);
		Assert.True(GameManager.IsIPLRewarded);
		Assert.Equal(600, M.Total_Coins);
		Assert.Equal(600, PlayerPrefs.GetInt("Initial_coin"));
		Assert.Equal("True", (string)Doc(DAILY, "p1")["isUserGetReward"]);

		string png = "file://" + Path.Combine(Engine.ResourcesPath, "TEXTURES", "TEX_DUCK_SPRITE.png");
		// Two files sit under IPLReward: one tagged with the service icon name and pointing at no
		// file, the other the real texture. The loaded width shows the second was used.
		App42StandIn.AddFile("IPLReward", "IPLReward", "file:///no/such.png", "com.shephertz.app42.icon");
		App42StandIn.AddFile("IPLReward", "IPLReward", png);
		PhotoPicker.RewARDIMAGE = null;
		Downloader.GetDownloader().FetchIPlRewardImage();
		Assert.True(game.RunUntil(() => PhotoPicker.RewARDIMAGE != null));
		Assert.Equal(465, PhotoPicker.RewARDIMAGE.width);
	}

	[Fact]
	public void WeeklyTournament_G9()
	{
		// 2015-04-15 is a Wednesday, so the countdown shows days, and 5 of them are left.
		Clock("2015-04-15 10:00:00");
		Add(INFO, "{'id':'RewardInfo','RewardCoins':'5000','Status':'Active','WeeklyStatusMessage':'Week 7 is on','WeeklyTournamentNo':'7'}");
		Add(INFO, "{'id':'WeeklyPopup','Description':'Top ten win coins'}");
		Add(REWARDS, "{'id':'p1','userName':'Ravi','rewardRun':'900'}");
		Add(REWARDS, "{'id':'p2','userName':'Mia','rewardRun':'1000','typeOfLogin':'customUser'}");
		Add(REWARDS, "{'id':'p3','userName':'Sam','rewardRun':'50','typeOfLogin':'customUser'}");
		// The -1 lets the wait tell when the RewardCoins value of 5000 has been stored.
		Prefs("WeeklyTournamentNo", "7", "ToEarnRewardMoney", -1);
		// Both statics are cleared so that the wait sees the countdown and the popup message set
		// again.
		CallCustomCode.day = DataFetcher.FetchDataResponse.WeeklyPopMessage = null;

		new GameObject("CallCustomCode").AddComponent<CallCustomCode>().CallTime();
		new DataFetcher(GameManager.sp, DB, INFO, "id", "RewardInfo").FetchRewardinfo();
		new DataFetcher(GameManager.sp, DB, REWARDS).FetchRewardData();
		new DataFetcher(GameManager.sp, DB, REWARDS).FetchRewardWinnerData();
		// p1's reward document has no typeOfLogin. The ContainsKey check in the wait shows that
		// the player's data was saved back with it.
		M.GetCurrentPlayerRewarddata();
		new DataFetcher(GameManager.sp, DB, INFO, "id", "WeeklyPopup").Fetch_WeeklyPopmessage("week");

		Assert.True(game.RunUntil(() => CallCustomCode.day != null && PlayerPrefs.GetInt("ToEarnRewardMoney") == 5000
			&& DataFetcher.FetchDataResponse.WeeklyPopMessage != null && Doc(REWARDS, "p1").ContainsKey("typeOfLogin")));
		Assert.Equal(new[] { "5", "Days", "Left" }, new[] { CallCustomCode.day, CallCustomCode.typeofRemainingtime, CallCustomCode.timestatus });
		Assert.Equal(499.41f, M.dayindicatorx);
		Assert.False(M.isendweeklytournament);
		Assert.True(M.isAllowWeeklyTornament);
		Assert.Equal("Week 7 is on", DataFetcher.FetchDataResponse.WeeklyStatusMessage);
		Assert.Equal("Top ten win coins", DataFetcher.FetchDataResponse.WeeklyPopMessage);
		// The board is sorted by rewardRun, highest first: p2 with 1000, p1 with 900, p3 with 50.
		Assert.Equal(new[] { "p2", "p1", "p3" }, DataFetcher.FetchRewardDataResponse.myRewardDataList.Select(r => r.id));
		Assert.Equal(new[] { 1000, 900, 50 }, DataFetcher.FetchRewardDataResponse.PlayerAchievedReward.Select(r => r.rewardRun));
		Assert.Equal(900, PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns"));
		Assert.Equal(new[] { "900", "Ravi", "customUser" }, new[] { (string)Doc(REWARDS, "p1")["rewardRun"], (string)Doc(REWARDS, "p1")["userName"],
			(string)Doc(REWARDS, "p1")["typeOfLogin"] });
	}

	// A missing weekly message leaves the player as loaded; the reward board loads without a photo picker.
	[Fact]
	public void WeeklyMessageMissing_RewardBoardWithoutPicker()
	{
		// No WeeklyPopup document exists here, and the coin total set beforehand must survive the
		// fetch.
		M.Total_Coins = 3100;
		new DataFetcher(GameManager.sp, DB, INFO, "id", "WeeklyPopup").Fetch_WeeklyPopmessage("week");
		Engine.RunFrames(3);
		Assert.Equal(3100, M.Total_Coins);

		Add(REWARDS, "{'id':'fb1','userName':'Mia','rewardRun':'1000','typeOfLogin':'facebookUser'}");
		Add(REWARDS, "{'id':'p2','userName':'Sam','rewardRun':'50','typeOfLogin':'customUser'}");
		// With the picker cleared, the board must still load, the Facebook entry included.
		PhotoPicker._photopicker = null;
		new DataFetcher(GameManager.sp, DB, REWARDS).FetchRewardData();
		Assert.True(game.RunUntil(() => DataFetcher.FetchRewardDataResponse.myRewardDataList.Select(r => r.id).SequenceEqual(new[] { "fb1", "p2" })));
	}

	// Monday to Saturday: days left (7 to 2); Sunday: the time left, and six hours or less ends the week.
	[Theory]
	[InlineData("2015-04-13 08:00:00", "7", "Days", "Left", false)]
	[InlineData("2015-04-18 23:00:00", "2", "Days", "Left", false)]
	[InlineData("2015-04-12 10:00:00", "14:00", "Time", "Remaining", false)]
	[InlineData("2015-04-12 17:01:00", "06:59", "Time", "Remaining", true)]
	public void WeeklyCountdown(string now, string day, string type, string status, bool ended)
	{
		// 2015-04-12 is a Sunday: 10:00 leaves 14:00 to midnight, and 17:01 leaves 06:59, within
		// six hours, so the week ends. Monday 04-13 counts 7 days and Saturday 04-18 counts 2.
		Clock(now);
		CallCustomCode.day = null;
		new GameObject("CallCustomCode").AddComponent<CallCustomCode>().CallTime();
		Assert.True(game.RunUntil(() => CallCustomCode.day != null));
		Assert.Equal(new[] { day, type, status }, new[] { CallCustomCode.day, CallCustomCode.typeofRemainingtime, CallCustomCode.timestatus });
		Assert.Equal(type == "Days" ? 499.41f : 492.5f, M.dayindicatorx);
		Assert.Equal(ended, M.isendweeklytournament);
	}

	// Allowed only when Active and not a guest; a new tournament number clears the saved weekly match.
	[Theory]
	[InlineData("Active", 0, "8", true, true)]
	[InlineData("Active", 1, "7", false, false)]
	[InlineData("Closed", 0, "7", false, false)]
	public void WeeklyRewardInfo(string status, int guest, string number, bool allowed, bool reset)
	{
		// Row one sends 8 against the saved 7 and expects the reset: runs 0, ball entry gone,
		// power-ups 30, popup flag 0, in-game flag off. The other rows keep 7, so the saved match
		// stays and the number stays 7.
		Add(INFO, "{'id':'RewardInfo','RewardCoins':'300','Status':'" + status + "','WeeklyTournamentNo':'" + number + "'}");
		Prefs("isLoginAsGuest", guest, "WeeklyTournamentNo", "7", "WCurrentMatchRunsSET", 55, "WBallsTypeList.Count", 1, "WBallsTypeList.ToString()0", "x",
			"WTotal_PowerUp", 3, "WisShowGameSaveDataPopup", 1);
		// IngameFlag is set so that a reset can be seen turning it off.
		M.IngameFlag = true;
		new DataFetcher(GameManager.sp, DB, INFO, "id", "RewardInfo").FetchRewardinfo();

		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("ToEarnRewardMoney") == 300));
		Assert.Equal(allowed, M.isAllowWeeklyTornament);
		Assert.Equal(number, PlayerPrefs.GetString("WeeklyTournamentNo"));
		Assert.Equal(reset ? new object[] { 0, false, 30, 0, false } : new object[] { 55, true, 3, 1, true }, new object[] {
			PlayerPrefs.GetInt("WCurrentMatchRunsSET"), PlayerPrefs.GetString("WBallsTypeList.ToString()0") == "x", PlayerPrefs.GetInt("WTotal_PowerUp"),
			PlayerPrefs.GetInt("WisShowGameSaveDataPopup"), M.IngameFlag });
	}
}
