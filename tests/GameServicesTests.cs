/*
 * Drives the game's server, store, advert, push, social and score code through the engine loop and
 * checks the results they leave in App42StandIn, PlayerPrefs, the recorded Android calls,
 * GameManager's fields and the console log. Each test gets a fresh GameFixture from the field
 * initializer. The constructor then sends the console into a private log and sets the logged-in
 * id, and Dispose puts both back. Most checks wait with RunUntil, because downloads and server
 * replies finish on later frames or other threads. A RunUntil expected to return false proves that
 * something does not happen within the given real seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using com.csharp.ixnorix;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.StandIn;
using CyvoTro.Ads;
using CyvoTro.GooglePlayGameServices;
using CyvoTro.InApp;
using Pokkt;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs G10–G18 and G20: rewards gallery, team flags, PhotoPicker, push, purchases, ads, game services,
// live score and scorecard, map-reduce totals, small utilities.
[Collection("Engine")]
public class GameServicesTests : IDisposable
{
	/// <summary>
	/// The database name every document check below reads from.
	/// </summary>
	const string DB = GameManager.DATABASE;
	readonly GameFixture game = new GameFixture();
	/// <summary>
	/// Kept so Dispose can give the console back to the rest of the test run.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Collects everything written to the console during one test; Log and Logs search it.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Saved before the constructor overwrites the static id, so Dispose can restore it.
	/// </summary>
	readonly string uniqueId = ConstantUserLogin.Uniqueid;

	// A picture the stand-in's WWW loads from disk.
	static readonly string Picture = new Uri(Path.Combine(Path.Combine(Engine.ResourcesPath, "TEXTURES"), "TEX_YELLOW_PATCH.png")).AbsoluteUri;

	/// <summary>
	/// Field initializers have already built the fixture when this body runs. The tests expect
	/// "player-1" as the logged-in user, for example in the push token and RewardManagement checks.
	/// </summary>
	public GameServicesTests()
	{
		// Wrapped in a synchronized writer because loader threads and timers may write while the
		// test thread reads.
		Console.SetOut(TextWriter.Synchronized(log));
		ConstantUserLogin.Uniqueid = "player-1";
	}

	/// <summary>
	/// xUnit calls this after each test. Restoring the console and the static id keeps later tests
	/// in the collection from seeing this test's values.
	/// </summary>
	public void Dispose()
	{
		Console.SetOut(console);
		ConstantUserLogin.Uniqueid = uniqueId;
	}

	// What Debug wrote during the test.
	string Log { get { lock (log) return log.ToString(); } }

	// Frames until Debug has written the text (counted from the given place in the log).
	bool Logs(string text, int from = 0)
	{
		return game.RunUntil(() => Log.IndexOf(text, from, StringComparison.Ordinal) >= 0);
	}

	static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	[Fact]
	public void G10_RewardsGalleryListsTheRewardUsersPictures()
	{
		// Only this file should reach the list: the next one belongs to another user, and the one
		// after carries the internal description.
		App42StandIn.AddFile("Signed bat", "SYRENIX", Picture, "A bat signed by the team");
		App42StandIn.AddFile("Holiday", "someone-else", Picture, "not a reward");
		App42StandIn.AddFile("sdk", "SYRENIX", Picture, "com.shephertz.app42.internal");
		// The loader is switched on first so the test can see that a finished fetch turns it off.
		game.Loading.SetLoader(true);
		new RewardAPI(GameManager.sp).FetchRewards();
		Assert.True(game.RunUntil(() => RewardAPI.RewardList.Count == 1));
		IReward reward = RewardAPI.RewardList[0];
		Assert.Equal("Signed bat", reward.RewardName);
		Assert.Equal("A bat signed by the team", reward.RewardDescription);
		Assert.Equal(Picture, reward.ServerAddressOfRewardImage);
		Assert.NotNull(reward.RewardPic);
		Assert.False(game.Loading.isLoaderOn);
		// Waits 0.3 s more to show that no second reward arrives later.
		Assert.False(game.RunUntil(() => RewardAPI.RewardList.Count > 1, 0.3f));
	}

	[Fact]
	public void G10_NoRewardFilesTurnBothLoadersOff()
	{
		// Both loaders are on, so the test sees an empty listing switch off each of them.
		game.Loading.SetLoader(true);
		game.Loading.SetLoaderForIPL(true);
		new RewardAPI(GameManager.sp).FetchRewards();
		Assert.True(game.RunUntil(() => !game.Loading.isLoaderOn && !game.Loading.isLoaderForIPLOn));
		Assert.Empty(RewardAPI.RewardList);

		// Another user's files only: the listing succeeds and the loader goes off as well.
		App42StandIn.AddFile("Holiday", "someone-else", Picture, "not a reward");
		game.Loading.SetLoader(true);
		new RewardAPI(GameManager.sp).FetchRewards();
		Assert.True(game.RunUntil(() => !game.Loading.isLoaderOn));
		Assert.Empty(RewardAPI.RewardList);
	}

	[Fact]
	public void G11_TeamFlagTakesItsUrlsFromTheTeamsFilesAndLoadsBoth()
	{
		// A second real file with a different path, so the normal and active URLs can be told
		// apart.
		string active = Picture.Replace("TEX_YELLOW_PATCH", "TEX_ROUND_GLOW_PATCH");
		// The assertions expect the flag to use the last argument's address, not the http one
		// given before it.
		App42StandIn.AddFile("CSK", "CSK", "http://full.example/csk.png", "", Picture);
		App42StandIn.AddFile("CSK_ACTIVE", "CSK", "http://full.example/csk_active.png", "", active);
		// Another team's file, which the CSK download must not pick up.
		App42StandIn.AddFile("MI", "MI", Picture);
		TeamFlag flag = new TeamFlag();
		new Downloader(GameManager.sp, "CSK", flag);
		// The wait covers the active texture only; the normal one is asserted as already loaded by
		// then.
		Assert.True(game.RunUntil(() => flag.activeTexture != null));
		Assert.Equal(Picture, flag.urlNormal);
		Assert.Equal(active, flag.urlActive);
		Assert.NotNull(flag.normalTexture);
	}

	[Fact]
	public void G12_PhotoPickerLoadsPicturesAndRunsItsChecks()
	{
		PlayerDatabase player = new PlayerDatabase();
		RewardDatabase winner = new RewardDatabase();
		LeaderBoardData row = new LeaderBoardData();
		game.Picker.InvokePicDownload(Picture, player);
		game.Picker.InvokePicDownload(Picture, winner);
		game.Picker.DownloadimagesForIpl(Picture, row);
		// All three loads read the same local picture through WWW and may finish in any order.
		Assert.True(game.RunUntil(() => player.userPic != null && winner.Pic != null && row.Pic != null));

		// Facebook unreachable (the fixture's proxy answers nothing): loaders off, popup.
		game.Loading.SetLoader(true);
		// The fixture has put the game offline, so this check fails and must raise the
		// connectivity popup.
		game.Picker.CheckForFB();
		Assert.True(game.RunUntil(() => GameManager.currentPopUp == POP_TYPE.ISSUEINFBCONNECTIVITY));
		Assert.False(game.Loading.isLoaderOn);

		GameStates.SetCurrent_State_TO(GAME_STATE.STORE);
		// With a delay of 0 the state changes only after about a hundred frames: 99 frames leave
		// STORE in place, and two more reach MAIN_MENU.
		game.Picker.InvokeTapToPlay(0f);
		Engine.RunFrames(99);
		Assert.Equal(GAME_STATE.STORE, GameStates.currentState);
		Engine.RunFrames(2);
		Assert.Equal(GAME_STATE.MAIN_MENU, GameStates.currentState);
		// A second call made from MAIN_MENU moves on to INGAME after the same wait, 101 frames
		// here.
		game.Picker.InvokeTapToPlay(0f);
		Engine.RunFrames(101);
		Assert.Equal(GAME_STATE.INGAME, GameStates.currentState);
	}

	[Fact]
	public void G12_CustomLoginCheckShowsThePopupAfterTwentySecondsAndALoginClearsIt()
	{
		AssemblyCSharp.UserResponse.isSuccesfulLogin = false;
		// Game time runs 40 times faster than the clock, so the 20 game seconds pass in about half
		// a real second, while the 0.1 s check below covers only about 4 game seconds.
		Time.timeScale = 40f;
		game.Picker.CheckForCustomLogin();
		Assert.False(game.RunUntil(() => GameManager.currentPopUp != POP_TYPE.NONE, 0.1f));
		Assert.True(game.RunUntil(() => GameManager.currentPopUp == POP_TYPE.ISSUEWITHLOGINWITHSERVER));
		Assert.True(Time.time >= 20f);

		AssemblyCSharp.UserResponse.isSuccesfulLogin = true;
		// With a successful login the check clears the popup within a single frame.
		game.Picker.CheckForCustomLogin();
		Engine.Frame();
		Assert.Equal(POP_TYPE.NONE, GameManager.currentPopUp);

		// Stopped before its time: no popup.
		AssemblyCSharp.UserResponse.isSuccesfulLogin = false;
		game.Picker.CheckForCustomLogin();
		game.Picker.StopCheckForCustomLogin();
		// 0.8 real seconds are about 32 game seconds at this scale, past the 20-second mark, so a
		// timer still running would have shown the popup.
		Assert.False(game.RunUntil(() => GameManager.currentPopUp != POP_TYPE.NONE, 0.8f));
		// The flag is static, so it is left as false for later tests.
		AssemblyCSharp.UserResponse.isSuccesfulLogin = false;
	}

	[Fact]
	public void G12_PlayerPictureIsTriedFiveTimesThenLeftAsItWas()
	{
		// Every request through this proxy fails and is counted; disposing it removes it when the
		// test ends.
		using (FailingProxy proxy = new FailingProxy())
		{
			PlayerDatabase player = new PlayerDatabase();
			game.Picker.InvokePicDownload("http://pictures.example/p.png", player);
			// Exactly five attempts, then half a second with no sixth, and the player's picture
			// stays null.
			Assert.True(game.RunUntil(() => proxy.Requests == 5));
			Assert.False(game.RunUntil(() => proxy.Requests > 5, 0.5f));
			Assert.Null(player.userPic);
		}
	}

	[Fact]
	public void G13_PushRegistersTheDeviceStoresItsTokenAndSends()
	{
		PushController push = Make<PushController>();
		// One frame runs the controller's start-up, which logs the user in and makes the two
		// recorded Android calls.
		Engine.Frame();
		Assert.Equal("player-1", App42API.GetLoggedInUser());
		Assert.Contains(Engine.AndroidCalls, c => c.EndsWith("registerForNotification(Success, Cricket Unlimited, StoreDeviceId)"));
		Assert.Contains(Engine.AndroidCalls, c => c.EndsWith("getLastMessage()"));

		// The device answers through the object Start named.
		Engine.SendMessage(ConstantsForPush.GameObjectName, PushController.UnityRegistrationMethod, "device-token");
		Assert.True(game.RunUntil(() => App42StandIn.DeviceToken("player-1") == "device-token"));
		push.sendPushToUser("player-1", "Daily*100");
		push.sendPushToAll("Occasional 20");
		// A push to one user is recorded with that user as key; a push to everyone has a null key.
		Assert.True(game.RunUntil(() => App42StandIn.Pushes().Count == 2));
		Assert.Equal("player-1", App42StandIn.Pushes()[0].Key);
		Assert.Null(App42StandIn.Pushes()[1].Key);

		// Reset so that the 100 can only come from the callback message.
		PushController.DailyRewardCoins = 0;
		Engine.SendMessage(ConstantsForPush.GameObjectName, ConstantsForPush.CallBackMethod, "Daily*100");
		Assert.True(game.RunUntil(() => PushController.DailyRewardCoins == 100));
	}

	/// <summary>
	/// The rows show the keyword matched without regard to case, and the first number taken
	/// wherever it stands. "500 coins daily" gives 500 daily coins. A message with no keyword, or
	/// with a keyword but no number, sets nothing.
	/// </summary>
	[Theory]
	[InlineData("Daily bonus 50", 50, 0, 0)]
	[InlineData("500 coins daily", 500, 0, 0)]
	[InlineData("CONSECUTIVE*75 then 80", 0, 75, 0)]
	[InlineData("Occasional 20", 0, 0, 20)]
	[InlineData("bonus 99", 0, 0, 0)]
	[InlineData("Daily bonus", 0, 0, 0)]
	public void G13_RewardMessagesSetTheFirstNumberForTheFirstKeyword(string message, int daily, int consecutive, int occasional)
	{
		// The three counters are static, so each row starts them at zero.
		PushController.DailyRewardCoins = PushController.ConsecutiveRewardCoins = PushController.OccasionalRewardCoins = 0;
		Make<PushController>().Success(message);
		Assert.Equal(new[] { daily, consecutive, occasional },
			new[] { PushController.DailyRewardCoins, PushController.ConsecutiveRewardCoins, PushController.OccasionalRewardCoins });
	}

	[Fact]
	public void G13_EarnMessageRestartsTheWeeklyTournament()
	{
		// A reward record and a weekly total of 300 for player-1, which an "Earn" message should
		// clear.
		App42StandIn.AddDocument(DB, "RewardManagement", "{\"id\":\"player-1\",\"rewardRun\":\"300\"}");
		PlayerPrefs.SetInt("Weekly_Tournament_TotalRuns", 300);
		Make<PushController>().Success("Earn*500");
		Assert.Equal(500, PlayerPrefs.GetInt("ToEarnRewardMoney"));
		Assert.Equal(0, PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns"));
		// Removing the server document happens later than the PlayerPrefs changes, so it is
		// awaited.
		Assert.True(game.RunUntil(() => App42StandIn.Documents(DB, "RewardManagement").Count == 0));
	}

	[Fact]
	public void G13_PushResponseAddsTheCoinsOfADailyPushOnly()
	{
		// A stored token gives the user push below a device to go to.
		App42API.BuildPushNotificationService().StoreDeviceToken("player-1", "t", "Android", null);
		game.Manager.Total_Coins = 10;
		// An occasional push leaves the coins at 10 even after two frames.
		App42API.BuildPushNotificationService().SendPushMessageToUser("player-1", "Occasional 300", new PushResponse());
		Engine.RunFrames(2);
		Assert.Equal(10, game.Manager.Total_Coins);
		App42API.BuildPushNotificationService().SendPushMessageToAll("Daily*700", new PushResponse());
		// A daily push of 700 raises 10 to 710, and the total is also saved under Initial_coin.
		Assert.True(game.RunUntil(() => game.Manager.Total_Coins == 710));
		Assert.Equal(710, PlayerPrefs.GetInt("Initial_coin"));
	}

	[Fact]
	public void G14_GooglePurchaseFailsUnpaidAndAddsSavesAndLogsWhenPaid()
	{
		// Purchase state is static, so it is cleared before each run.
		Prime31.StandIn.Reset();
		// The logging component and the event listener are created before the purchase so their
		// handlers exist when it completes.
		Make<FlurryIntegration>();
		InAppIntegration store = Make<InAppIntegration>();
		Make<GoogleIABEventListener>();
		const string sku = "com.syrenix.cricketunlimited.10000coins";
		store.currentProductID = sku;
		game.Manager.Total_Coins = 100;

		GoogleIAB.purchaseProduct(sku);
		// Unpaid, the purchase ends in the failure popup and the coins stay at 100.
		Assert.True(game.RunUntil(() => game.Manager.store_popup_Not_Succesfull));
		Assert.Equal(100, game.Manager.Total_Coins);

		Prime31.StandIn.MarkPaid(sku);
		GoogleIAB.purchaseProduct(sku);
		Assert.True(game.RunUntil(() => game.Manager.store_popup_success));
		// Paid, 10000 coins are added to the 100, and the new total is also written to the
		// player's server document.
		Assert.Equal(10100, game.Manager.Total_Coins);
		Assert.Equal(10000, store.totalcoinsEarned);
		Assert.Contains("Flurry event: COINS_PURCHASE_10000", Log);
		Assert.True(game.RunUntil(() => App42StandIn.Documents(DB, GameManager.PLAYER_COLLECTION).Any(d => d.Contains("\"coins\":\"10100\""))));
	}

	[Theory]
	[InlineData(Purchase.Items.COINS_1000, 1000)]
	[InlineData(Purchase.Items.COINS_5000, 5000)]
	[InlineData(Purchase.Items.COINS_10000, 10000)]
	public void G14_UnibillPurchaseAddsTheItemsCoinsOnlyWhenPaid(Purchase.Items item, int coins)
	{
		Unibill.StandIn.Reset();
		Make<FlurryIntegration>();
		UnibillAdapter shop = Make<UnibillAdapter>();
		// One frame so the shop's start-up has run before the first purchase.
		Engine.Frame();
		game.Manager.Total_Coins = 100;
		shop.InitPurchase(item);
		// Waits for the log line, since the failure is reported only through the log.
		Assert.True(Logs("Purchase failed"));
		Assert.Equal(100, game.Manager.Total_Coins);

		Unibill.StandIn.MarkPaid(item.ToString());
		shop.InitPurchase(item);
		Assert.True(game.RunUntil(() => game.Manager.store_popup_success));
		// Each row adds its item's coin count to the starting 100.
		Assert.Equal(100 + coins, game.Manager.Total_Coins);
		Assert.Equal(100 + coins, PlayerPrefs.GetInt("Initial_coin"));
		Assert.Contains("Flurry event: COINS_PURCHASE_" + coins, Log);
	}

	[Fact]
	public void G15_AdmofiShowsASecondLaterAndRequestsAgainAndPokktRecachesOnClose()
	{
		ValrotixAdmofiManager admofi = Make<ValrotixAdmofiManager>();
		admofi.ShowInterstatialAfterASec(ValrotixAdmofiManager.ValrotixAdmofiEvents.MAIN_MENU_SCREEN);
		// Nothing is shown in the first half second; the show comes after about one game second,
		// checked just below.
		Assert.False(game.RunUntil(() => Log.Contains("showInterstitalAd ADMOFI_PLACEMENT_ID_02"), 0.5f));
		Assert.True(Logs("showInterstitalAd ADMOFI_PLACEMENT_ID_02"));
		Assert.True(Time.time >= 1f);
		// After showing, the same placement is requested again.
		Assert.True(Logs("requestInterstitalAd ADMOFI_PLACEMENT_ID_02", Log.IndexOf("showInterstitalAd ADMOFI_PLACEMENT_ID_02")));
		// The log length marks the click, so only a request logged after it counts.
		int clicked = Log.Length;
		AdmofiAndroidManager.Clicked("ADMOFI_PLACEMENT_ID_05");
		Assert.True(Logs("requestInterstitalAd ADMOFI_PLACEMENT_ID_05", clicked));

		PokktVideoAdapter pokkt = Make<PokktVideoAdapter>();
		// A video becomes available on its own after the adapter is made; playing one uses it up
		// until it is cached again.
		Assert.True(game.RunUntil(PokktManager.IsVideoAvailable));
		pokkt.PlayVideo(true);
		Assert.False(PokktManager.IsVideoAvailable());
		Assert.True(game.RunUntil(PokktManager.IsVideoAvailable));
		pokkt.PlayVideo(false);
		Assert.True(game.RunUntil(PokktManager.IsVideoAvailable));
		// The non-incentive play is logged under its screen name.
		Assert.Contains("GetVideoNonIncent sample_screen", Log);
	}

	[Fact]
	public void G15_PokktCoinsAreAddedAndSavedAndLeadBoltReachesTheDevice()
	{
		Make<FlurryIntegration>();
		PokketDemo demo = Make<PokketDemo>();
		LeadBoltAds leadBolt = Make<LeadBoltAds>();
		Engine.Frame();
		game.Manager.Total_Coins = 100;
		// A reply of 250 coins on a total of 100 gives 350 in GameManager, in PlayerPrefs and in
		// the player's server document.
		Engine.SendMessage("PokketDemo", "coinsResponseListener", "250");
		Assert.True(game.RunUntil(() => demo.showCoinsEarnedPopup));
		Assert.Equal(350, game.Manager.Total_Coins);
		Assert.Equal(350, PlayerPrefs.GetInt("Initial_coin"));
		Assert.Contains("Flurry event: GETFREECOINS", Log);
		Assert.True(game.RunUntil(() => App42StandIn.Documents(DB, GameManager.PLAYER_COLLECTION).Any(d => d.Contains("\"coins\":\"350\""))));
		demo.GetFreeCoinsFromPokket();
		// The free-coins request goes to the device as a recorded Android call.
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.getfreecoinsFromPokkt()", Engine.AndroidCalls);

		leadBolt.FullScrenAdd();
		leadBolt.AudioAds();
		leadBolt.DestroyFullScreenAds();
		// Each LeadBolt method leaves one recorded Android call, with the section IDs written
		// exactly as passed.
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.<init>(com.unity3d.player.UnityPlayer.currentActivity)", Engine.AndroidCalls);
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAd(YOUR_LEADBOLT_FULLSCREEN_SECTION_ID)", Engine.AndroidCalls);
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAudioAd(YOUR_LEADBOLT_AUDIO_SECTION_ID)", Engine.AndroidCalls);
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.destroyAd()", Engine.AndroidCalls);
	}

	[Fact]
	public void G16_GameServicesReportOnlyOnceSignedIn()
	{
		Make<GPGSAdapter>();
		Make<GPGSMediator>();
		Engine.Frame();
		GameSocialAdapter social = GameSocialAdapter.Instance;
		social.SubmitLeaderboardScore("runs", 42);
		social.UnlockAchievement("first-six");
		social.ShowAchievementsUI();
		// Before sign-in, score, achievement and UI calls write no "Social:" line at all.
		Assert.DoesNotContain("Social:", Log);

		social.Login(true, true);
		// Signing in with both flags set opens the leaderboard and achievement screens, and later
		// reports reach the log.
		Assert.True(game.RunUntil(() => social.Authenicated));
		Assert.True(Logs("ShowLeaderboardUI YOUR_LEADERBOARD_ID"));
		Assert.Contains("Social: ShowAchievementsUI", Log);
		social.SubmitLeaderboardScore("runs", 42);
		social.UnlockAchievement("first-six");
		Assert.Contains("Social: ReportScore 42 to runs", Log);
		Assert.Contains("Social: ReportProgress first-six 100", Log);
		Assert.True(Logs("---- Report Progress: True"));

		social.Logout();
		social.SubmitLeaderboardScore("runs", 7);
		// After logout a new score of 7 is not reported.
		Assert.DoesNotContain("Social: ReportScore 7 to runs", Log);
	}

	[Fact]
	public void G17_LiveScoreAndScorecardRepliesFillTheirDatabases()
	{
		// The flag is set so the test can see parsing clear it.
		GameManager.isLoadedLiveScoreAPICallerData = true;
		// The non-object entries, 7 among the batsmen and "x" among the balls, are skipped: each
		// list ends up with one entry.
		new LiveScoreData().OnSucess(Encoding.ASCII.GetBytes("{\"LiveData\":{\"match_title\":\"Final\",\"teamA\":\"CSK\",\"teamA_score\":\"180/4\","
			+ "\"teamB\":\"MI\",\"teamB_score\":\"120/3\",\"Total_run\":\"300\",\"Batsmen\":[{\"Name\":\"Rohit\",\"Runs\":\"45\",\"Balls\":\"30\"},7]},"
			+ "\"BallData\":[{\"Overs\":\"14.2\",\"Commentry\":\"FOUR\"},\"x\"]}"));
		LiveScoreDataBase live = LiveScoreDataBase.sharedInstance;
		Assert.False(GameManager.isLoadedLiveScoreAPICallerData);
		Assert.Equal(new[] { "Final", "CSK", "180/4", "MI", "120/3", "300" },
			new[] { live.match_title, live.teamA, live.teamA_score, live.teamB, live.teamB_score, live.Total_run });
		Assert.Equal("14.2 FOUR", string.Join(" ", live.BallData.Select(b => b.Overs + " " + b.Commentry).ToArray()));
		Assert.Equal("Rohit 45 30", string.Join(" ", live.currentBatsMen.Select(b => b.Name + " " + b.Runs + " " + b.Balls).ToArray()));
		// The reply has no match_status, so the strip gets "1".
		Assert.Equal("1", LiveScoreStripDataBase.sharedInstance.match_status);

		// Team B's empty bowler array yields an empty list rather than a missing one.
		new ScoreBoardApiResponse().OnSucess(Encoding.ASCII.GetBytes("{\"match_status\":\"0\",\"List\":{\"result\":{\"match_result\":\"CSK won\","
			+ "\"man_of_the_match\":\"Dhoni\"},\"Team A\":{\"name\":\"CSK\",\"text_1\":\"180/4\",\"batsman\":[{\"batsman_name\":\"Dhoni\",\"batsman_runs\":\"70\"}],"
			+ "\"baller\":[{\"baller_name\":\"Bumrah\",\"wicket\":\"2\"}]},\"Team B\":{\"name\":\"MI\",\"batsman\":[{\"batsman_name\":\"Rohit\"}],\"baller\":[]}}}"));
		ScoreBoardDatabase card = ScoreBoardDatabase.scoreBoardDatabase;
		Assert.Equal(new[] { "CSK", "180/4", "MI", "CSK won", "Dhoni" },
			new[] { card.TeamA, card.teamA_Text.text_1, card.TeamB, card.result.match_result, card.result.man_of_the_match });
		Assert.Equal("Dhoni 70", card.TeamAbatsman.Single().batsman_name + " " + card.TeamAbatsman.Single().batsman_runs);
		Assert.Equal("Bumrah 2", card.TeamAballer.Single().baller_name + " " + card.TeamAballer.Single().wicket);
		Assert.Equal("Rohit", card.TeamBbatsman.Single().batsman_name);
		Assert.Empty(card.TeamBballer);
		// The scorecard reply's status "0" is copied to the strip as well.
		Assert.Equal("0", LiveScoreStripDataBase.sharedInstance.match_status);
	}

	// The strip's status: "1" when the reply has none, "0" when it says "0", else as it was; a reply
	// without LiveData leaves the ball and batsman lists as they were.
	[Theory]
	[InlineData("{}", "1")]
	[InlineData("{\"match_status\":\"0\"}", "0")]
	[InlineData("{\"match_status\":\"2\"}", "before")]
	public void G17_LiveScoreStatusRules(string reply, string strip)
	{
		LiveScoreStripDataBase.sharedInstance.match_status = "before";
		// An extra ball is added so the test can see a reply without LiveData leave the list
		// untouched.
		LiveScoreDataBase.sharedInstance.BallData.Add(new BallDataBase());
		int balls = LiveScoreDataBase.sharedInstance.BallData.Count;
		new LiveScoreData().OnSucess(Encoding.ASCII.GetBytes(reply));
		Assert.Equal(strip, LiveScoreStripDataBase.sharedInstance.match_status);
		Assert.Equal(balls, LiveScoreDataBase.sharedInstance.BallData.Count);
	}

	/// <summary>
	/// Wraps the given documents in the reply envelope the parser expects.
	/// </summary>
	static string MapReduceReply(string docs)
	{
		return "{\"app42\":{\"response\":{\"success\":true,\"storage\":{\"dbName\":\"CRICKET\",\"jsonDoc\":[" + docs + "]}}}}";
	}

	[Fact]
	public void G18_MapReduceRepliesGiveTeamRunsTheirTotalAndSupporters()
	{
		// The parser's tables and total are static, so they are emptied first.
		ParserHelper.DataOfDailyRunsForTeam.Clear();
		ParserHelper.DataOfSuppoterCount.Clear();
		ParserHelper.totalTournamentScore = 0;
		// RR has no value and is left out: two teams, and a total of 120 + 80 = 200.
		ParserHelper.GetParse(MapReduceReply("{\"_id\":\"CSK\",\"value\":120},{\"_id\":\"MI\",\"value\":80},{\"_id\":\"RR\"}"),
			GameManager.TypeOfMapReduceRequest.TOTALDAILYRUNS);
		Assert.Equal(120.0, ParserHelper.DataOfDailyRunsForTeam["CSK"]);
		Assert.Equal(80.0, ParserHelper.DataOfDailyRunsForTeam["MI"]);
		Assert.Equal(2, ParserHelper.DataOfDailyRunsForTeam.Count);
		Assert.Equal(200.0, ParserHelper.totalTournamentScore);
		ParserHelper.GetParse(MapReduceReply("{\"_id\":\"CSK\",\"value\":31}"), GameManager.TypeOfMapReduceRequest.TOTALSUPPORTER);
		Assert.Equal(31.0, ParserHelper.DataOfSuppoterCount["CSK"]);

		// A team already counted ends the parse there; text that isn't a reply changes nothing.
		ParserHelper.GetParse(MapReduceReply("{\"_id\":\"DD\",\"value\":5},{\"_id\":\"CSK\",\"value\":9},{\"_id\":\"KXI\",\"value\":1}"),
			GameManager.TypeOfMapReduceRequest.TOTALDAILYRUNS);
		// Text that is not JSON changes neither the table nor the total.
		ParserHelper.GetParse("not json", GameManager.TypeOfMapReduceRequest.TOTALDAILYRUNS);
		Assert.Equal(new[] { "CSK", "DD", "MI" }, ParserHelper.DataOfDailyRunsForTeam.Keys.OrderBy(k => k).ToArray());
		Assert.Equal(205.0, ParserHelper.totalTournamentScore);
	}

	[Fact]
	public void G20_SmallUtilities()
	{
		ManualResetEvent fired = new ManualResetEvent(false);
		bool cancelledFired = false;
		MyTimers.SetTimeOut(() => fired.Set(), 20);
		// Disposing the timer at once cancels it; the 300 ms sleep below outlasts its 100 ms
		// delay.
		MyTimers.SetTimeOut(() => cancelledFired = true, 100).Dispose();
		Assert.True(fired.WaitOne(2000));
		Thread.Sleep(300);
		Assert.False(cancelledFired);

		System.Collections.Hashtable h = new System.Collections.Hashtable { { "n", "12" }, { "d", 12.0 }, { "t", "x" } };
		// A missing key gives an empty string rather than null.
		Assert.Equal("", h.GetObject("missing"));
		// Only the string "12" gives 12; the double 12.0, the text "x" and a missing key all give
		// 0.
		Assert.Equal(new[] { 12, 0, 0, 0 }, new[] { h.GetIntObject("n"), h.GetIntObject("d"), h.GetIntObject("t"), h.GetIntObject("missing") });

		DailyWinnerDetails.GetInstance();
		DailyWinnerDetails.PreviousData["CSK"] = "MI";
		// Both accessors return the same instance, and PreviousData keeps what was stored through
		// it.
		Assert.Same(DailyWinnerDetails.GetInstance(), GenerateSingleton<DailyWinnerDetails>.GetInstance());
		Assert.Equal("MI", DailyWinnerDetails.PreviousData["CSK"]);
	}
}
